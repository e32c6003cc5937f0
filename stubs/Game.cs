// Stand-in for the game and its ModdingTales library, which are not served: only the members
// this mod calls.
using System.Runtime.CompilerServices;

public static class GameSettings
{
    /// <summary>Kept from inlining so a Harmony patch on it takes effect.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SwitchTab(int index) { }
}

namespace ModdingTales
{
    public static class ModdingUtils
    {
        public enum LogLevel { None, All }
    }
}
