using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using Mono.Cecil;

namespace ConfigurationManagerHoldfast
{
    /// <summary>
    /// BepInEx preloader patcher that prepares ConfigurationManager for Holdfast.
    /// It patches no assemblies; it only adjusts configuration at startup.
    /// </summary>
    public static class Setup
    {
        private const string SettingsFile = "com.bepis.bepinex.configurationmanager.cfg";

        /// <summary>
        /// An empty target list means Patch is never handed an assembly.
        /// </summary>
        public static IEnumerable<string> TargetDLLs { get { yield break; } }

        public static void Initialize()
        {
            var log = Logger.CreateLogSource("ConfigurationManager.Holdfast");
            // Each step has its own try so a failure in one still lets the other run, and no
            // exception escapes into the preloader.
            try
            {
                KeepManagerAlive(log);
            }
            catch (Exception ex)
            {
                log.LogError("Could not set HideManagerGameObject: " + ex);
            }
            try
            {
                SeedSettings(log);
            }
            catch (Exception ex)
            {
                log.LogError("Could not write " + SettingsFile + ": " + ex);
            }
        }

        public static void Patch(AssemblyDefinition assembly) { }

        /// <summary>
        /// Turns on HideManagerGameObject in the BepInEx core config, unless it is
        /// already on, so ConfigurationManager survives the first scene load.
        /// </summary>
        private static void KeepManagerAlive(ManualLogSource log)
        {
            // CoreConfig is looked up by reflection with any visibility, so a BepInEx build that
            // lacks or renames it yields null here instead of a compile or load failure.
            var coreConfigProperty = typeof(ConfigFile).GetProperty(
                "CoreConfig", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            var core = coreConfigProperty == null ? null
                : coreConfigProperty.GetValue(null, null) as ConfigFile;
            if (core == null)
            {
                log.LogWarning("BepInEx core config not found. Set HideManagerGameObject = true in BepInEx.cfg by hand.");
                return;
            }
            var description = new StringBuilder()
                .AppendLine("If enabled, hides BepInEx Manager GameObject from Unity.")
                .AppendLine("This can fix loading issues in some games that attempt to prevent BepInEx from being loaded.")
                .AppendLine("Use this only if you know what this option means, as it can affect functionality of some older plugins.")
                .ToString();
            // Bind returns the existing entry if BepInEx already bound it, and the text and
            // default only apply when the key is new.
            var hide = core.Bind("Chainloader", "HideManagerGameObject", false, description);
            if (hide.Value)
            {
                log.LogInfo("HideManagerGameObject is already true.");
                return;
            }
            // Setting Value on a bound entry makes ConfigFile save BepInEx.cfg when auto-save is
            // on; no explicit Save call is made.
            hide.Value = true;
            log.LogInfo("Set HideManagerGameObject = true in BepInEx.cfg so ConfigurationManager survives the first scene load.");
        }

        /// <summary>
        /// On a fresh install with no ConfigurationManager config file, writes one
        /// that sets the hotkey to F5; an existing file is left untouched.
        /// </summary>
        private static void SeedSettings(ManualLogSource log)
        {
            var path = Path.Combine(Paths.ConfigPath, SettingsFile);
            if (File.Exists(path)) return;
            Directory.CreateDirectory(Paths.ConfigPath);
            // Only seeds a missing file; an existing file, even one without a hotkey entry, is
            // never rewritten, so user changes survive every start.
            File.WriteAllText(path,
                "[General]\r\n\r\nShow config manager = F5\r\n",
                new UTF8Encoding(false));
            log.LogInfo("Wrote " + SettingsFile + " with the F5 hotkey.");
        }
    }
}
