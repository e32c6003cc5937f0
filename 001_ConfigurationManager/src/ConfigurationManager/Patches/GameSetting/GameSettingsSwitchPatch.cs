/*
 * Harmony postfix on GameSettings.SwitchTab that logs the new tab index, only at log level All.
 */
using HarmonyLib;
using ModdingTales;

namespace ConfigurationManager.Patches.GameSetting
{
    [HarmonyPatch(typeof(GameSettings), nameof(GameSettings.SwitchTab))]
    internal sealed class GameSettingsSwitchPatch
    {
        /// <summary>
        /// Harmony fills index from the patched method's same-named parameter and runs this after
        /// SwitchTab returns.
        /// </summary>
        public static void Postfix(int index)
        {
            if (ConfigurationManager.LogLevel == ModdingUtils.LogLevel.All)
            {
                ConfigurationManager._logger.LogInfo($"switching to tab: {index}");
            }
        }
    }
}
