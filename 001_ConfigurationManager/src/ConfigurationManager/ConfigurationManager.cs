using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using ModdingTales;

namespace ConfigurationManager
{
    /// <summary>
    /// The plugin; its config is the settings file that the Holdfast patcher seeds.
    /// </summary>
    [BepInPlugin(GUID, "Configuration Manager", "1.0")]
    public sealed class ConfigurationManager : BaseUnityPlugin
    {
        public const string GUID = "com.bepis.bepinex.configurationmanager";

        internal static ManualLogSource _logger;

        internal static ModdingUtils.LogLevel LogLevel;

        private void Awake()
        {
            _logger = Logger;
            LogLevel = Config.Bind("General", "Log Level", ModdingUtils.LogLevel.None,
                "Set to All to log each settings tab switch.").Value;
            new Harmony(GUID).PatchAll();
        }
    }
}
