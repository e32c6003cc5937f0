/*
 * Wraps an Il2CppException's native pointer, read once via reflection, in a new
 * Il2CppSystem.Exception.
 */
namespace UnhollowerBaseLib
{
    using System;
    using System.Reflection;
    using UnhollowerRuntimeLib;

    internal static class Il2CppExceptionExtensions
    {
        public static Il2CppSystem.Exception GetException(this Il2CppException self)
            => new Il2CppSystem.Exception((IntPtr) PointerProperty.GetValue(self));

        /// <summary>
        /// Looked up once at class initialization; DeclaredOnly matches only a Pointer declared on
        /// Il2CppException itself, not one inherited from a base type.
        /// </summary>
        private static PropertyInfo PointerProperty = typeof (Il2CppException).GetProperty("Pointer", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
    }
}
