/*
 * Tests that run Setup.Initialize and the plugin's Awake against a fresh temporary config folder,
 * then check both the files left there and the console output, which the stub logger writes to. A
 * temporary folder is created before Setup.Initialize or Awake reads Paths.ConfigPath.
 */
using System;
using System.IO;
using System.Reflection;
using BepInEx;
using ConfigurationManagerHoldfast;
using Xunit;

// The tests share the static Paths.ConfigPath and the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
    private const string SettingsFile = "com.bepis.bepinex.configurationmanager.cfg";

    private static string NewConfigFolder()
    {
        // Each call points the shared static ConfigPath at a new unique path, not yet created, so
        // no test sees another's files.
        Paths.ConfigPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        return Paths.ConfigPath;
    }

    private static string Logged(Action run)
    {
        var output = new StringWriter();
        // Output is not switched back afterwards, so later writes keep going to this writer until
        // the next call.
        Console.SetOut(output);
        run();
        return output.ToString();
    }

    [Fact]
    public void FreshInstallTurnsOnHideManagerAndSeedsF5()
    {
        var dir = NewConfigFolder();
        var log = Logged(Setup.Initialize);
        Assert.Contains("Set HideManagerGameObject = true", log);
        Assert.Contains("Wrote " + SettingsFile, log);
        // Stripping carriage returns makes the check pass with either line ending.
        Assert.Contains("[Chainloader]\nHideManagerGameObject = True", File.ReadAllText(Path.Combine(dir, "BepInEx.cfg")).Replace("\r", ""));
        Assert.Equal("[General]\r\n\r\nShow config manager = F5\r\n", File.ReadAllText(Path.Combine(dir, SettingsFile)));
    }

    [Fact]
    public void SettingOnAndExistingSettingsFileAreLeft()
    {
        var dir = NewConfigFolder();
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "BepInEx.cfg"), "[Chainloader]\nHideManagerGameObject = true\n");
        File.WriteAllText(Path.Combine(dir, SettingsFile), "[General]\nShow config manager = F6\n");
        Assert.Contains("HideManagerGameObject is already true.", Logged(Setup.Initialize));
        // An exact match, with lowercase true and no added blank line, shows the file was left
        // unwritten.
        Assert.Equal("[Chainloader]\nHideManagerGameObject = true\n", File.ReadAllText(Path.Combine(dir, "BepInEx.cfg")));
        Assert.Equal("[General]\nShow config manager = F6\n", File.ReadAllText(Path.Combine(dir, SettingsFile)));
    }

    [Fact]
    public void TabSwitchIsLoggedOnlyAtLogLevelAll()
    {
        var settings = Path.Combine(NewConfigFolder(), SettingsFile);
        Assert.DoesNotContain("switching", Logged(() => { StartPlugin(); GameSettings.SwitchTab(2); }));
        // No settings file existed, so Bind stored the default None and saved it.
        Assert.Contains("Log Level = None", File.ReadAllText(settings));
        // Rewriting the file before the second start makes the new ConfigFile read All instead of
        // the default.
        File.WriteAllText(settings, "[General]\nLog Level = All\n");
        Assert.Contains("switching to tab: 4", Logged(() => { StartPlugin(); GameSettings.SwitchTab(4); }));
    }

    /// <summary>Creates the plugin and calls its Awake, as the engine does.</summary>
    private static void StartPlugin()
    {
        var plugin = new ConfigurationManager.ConfigurationManager();
        plugin.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
    }
}
