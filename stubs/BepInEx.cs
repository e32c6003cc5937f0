// Stand-in for the BepInEx mod loader, which is not served: only the members this mod calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    public static class Paths
    {
        public static string ConfigPath { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BepInPlugin : Attribute
    {
        /// <summary>
        /// The version argument is dropped in this stub, unlike BepInEx, whose attribute keeps it
        /// as the plugin's Version.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
        }

        public string GUID { get; }
        public string Name { get; }
    }

    public abstract class BaseUnityPlugin
    {
        protected BaseUnityPlugin()
        {
            var info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Logger = Logging.Logger.CreateLogSource(info.Name);
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, info.GUID + ".cfg"));
        }

        protected ManualLogSource Logger { get; }
        protected ConfigFile Config { get; }
    }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource(sourceName);
    }

    public sealed class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName) => this.sourceName = sourceName;

        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);
        public void LogError(object data) => Log("Error", data);

        private void Log(string level, object data) => Console.WriteLine($"[{level}: {sourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    /// <summary>[Section] lines and Key = Value lines; # lines are comments. A save keeps every entry.</summary>
    public sealed class ConfigFile
    {
        private readonly string path;
        internal readonly Dictionary<string, Dictionary<string, string>> Sections = new();

        internal ConfigFile(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            var section = "";
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.StartsWith('[')) section = line.Substring(1, line.Length - 2);
                else if (!line.StartsWith('#') && line.Contains('='))
                {
                    var parts = line.Split('=', 2);
                    Section(section)[parts[0].Trim()] = parts[1].Trim();
                }
            }
        }

        private static ConfigFile CoreConfig => new ConfigFile(Path.Combine(Paths.ConfigPath, "BepInEx.cfg"));

        /// <summary>A value already in the file wins over the default.</summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            // The description argument is ignored in this stub, unlike BepInEx, which writes it as
            // a comment above the key when it saves the file; so files written here hold only
            // section headers, keys and values.
            var entry = new ConfigEntry<T>(this, section, key);
            if (!Section(section).ContainsKey(key)) entry.Value = defaultValue;
            return entry;
        }

        internal void Save()
        {
            var text = new StringBuilder();
            foreach (var section in Sections)
            {
                text.AppendLine($"[{section.Key}]");
                foreach (var entry in section.Value) text.AppendLine($"{entry.Key} = {entry.Value}");
                text.AppendLine();
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text.ToString());
        }

        private Dictionary<string, string> Section(string name)
        {
            if (!Sections.TryGetValue(name, out var keys)) Sections[name] = keys = new Dictionary<string, string>();
            return keys;
        }
    }

    public sealed class ConfigEntry<T>
    {
        private readonly ConfigFile file;
        private readonly string section, key;
        private readonly TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

        internal ConfigEntry(ConfigFile file, string section, string key)
        {
            this.file = file;
            this.section = section;
            this.key = key;
        }

        public T Value
        {
            get => (T)converter.ConvertFromInvariantString(file.Sections[section][key]);
            set
            {
                file.Sections[section][key] = converter.ConvertToInvariantString(value);
                file.Save();
            }
        }
    }
}
