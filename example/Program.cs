// The start: does the loader's and the engine's part. Usage: CONFIG_FOLDER [TAB...]
using System.Linq;
using System.Reflection;
using BepInEx;
using ConfigurationManagerHoldfast;

Paths.ConfigPath = args[0];
Setup.Initialize();
var plugin = new ConfigurationManager.ConfigurationManager();
plugin.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
foreach (var tab in args.Skip(1)) GameSettings.SwitchTab(int.Parse(tab));
