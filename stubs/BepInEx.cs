// Stand-in for the BepInEx mod loader, which can't be had here. The Chainloader creates each
// [BepInPlugin] class of an assembly on a kept GameObject (so its Awake runs) and lists it in
// PluginInfos; a plugin's Config is the file BepInEx/config/<GUID>.cfg beside the program, where
// Bind returns the file's value for a key that it sets, and the default otherwise.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = new Version(Version);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        [Flags]
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }
        public string DependencyGUID { get; }
        public DependencyFlags Flags { get; }
        public BepInDependency(string DependencyGUID, DependencyFlags Flags = DependencyFlags.HardDependency)
        {
            this.DependencyGUID = DependencyGUID;
            this.Flags = Flags;
        }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; internal set; }
        public BaseUnityPlugin Instance { get; internal set; }
    }

    public static class Paths
    {
        public static string ConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BepInEx", "config");
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public ConfigFile Config { get; }
        protected BaseUnityPlugin()
        {
            BepInPlugin metadata = GetType().GetCustomAttribute<BepInPlugin>();
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, metadata.GUID + ".cfg"), true, metadata);
        }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();
        static GameObject manager;

        /// <summary>Loads every plugin class of the assembly, each listed before its Awake runs.</summary>
        public static void Load(Assembly assembly)
        {
            if (!manager)
            {
                manager = new GameObject("BepInEx_Manager");
                UnityEngine.Object.DontDestroyOnLoad(manager);
            }
            // Plugins are created in type order and BepInDependency is never checked here, unlike
            // BepInEx, which orders plugins by their dependencies and skips one whose hard
            // dependency is missing.
            foreach (Type type in assembly.GetTypes().Where(t => typeof(BaseUnityPlugin).IsAssignableFrom(t) && t.IsDefined(typeof(BepInPlugin), false)))
            {
                var info = new PluginInfo { Metadata = type.GetCustomAttribute<BepInPlugin>() };
                PluginInfos[info.Metadata.GUID] = info;
                Debug.Log("[loader] loading " + info.Metadata.Name + " " + info.Metadata.Version);
                info.Instance = (BaseUnityPlugin)manager.AddComponent(type);
            }
        }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigDefinition
    {
        public string Section { get; }
        public string Key { get; }
        public ConfigDefinition(string section, string key)
        {
            Section = section;
            Key = key;
        }
    }

    public abstract class ConfigEntryBase
    {
        public ConfigDefinition Definition { get; protected set; }
        public string Description { get; protected set; }
        public abstract object BoxedValue { get; set; }
        public abstract object DefaultBoxed { get; }
        internal ConfigFile file;

        internal string Serialize() => BoxedValue is Vector2 v
            ? v.x.ToString("R", CultureInfo.InvariantCulture) + ", " + v.y.ToString("R", CultureInfo.InvariantCulture)
            : Convert.ToString(BoxedValue, CultureInfo.InvariantCulture).Replace("True", "true").Replace("False", "false");

        internal void Parse(string text)
        {
            Type type = DefaultBoxed.GetType();
            try
            {
                if (type == typeof(Vector2))
                {
                    float[] xy = text.Split(',').Select(p => float.Parse(p.Trim(), CultureInfo.InvariantCulture)).ToArray();
                    BoxedValue = new Vector2(xy[0], xy[1]);
                }
                else BoxedValue = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException)
            {
                Debug.LogWarning("[config] " + Definition.Key + " = " + text + " is not a " + type.Name + "; the default is used");
            }
        }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        T value;
        public T DefaultValue { get; }
        public T Value
        {
            get => value;
            set { this.value = value; file?.Save(); }
        }
        public override object BoxedValue { get => value; set => this.value = (T)value; }
        public override object DefaultBoxed => DefaultValue;
        internal ConfigEntry(ConfigDefinition definition, T defaultValue, string description)
        {
            Definition = definition;
            DefaultValue = value = defaultValue;
            Description = description;
        }
    }

    public class ConfigFile
    {
        public string ConfigFilePath { get; }
        readonly BepInPlugin owner;
        readonly List<ConfigEntryBase> entries = new List<ConfigEntryBase>();
        Dictionary<string, string> fileValues = new Dictionary<string, string>();

        public ConfigFile(string configPath, bool saveOnInit) : this(configPath, saveOnInit, null) { }
        /// <summary>
        /// saveOnInit is ignored in this stub: a missing file is first written on the first Bind,
        /// whereas BepInEx writes it at construction when saveOnInit is true.
        /// </summary>
        public ConfigFile(string configPath, bool saveOnInit, BepInPlugin ownerMetadata)
        {
            ConfigFilePath = configPath;
            owner = ownerMetadata;
            Reload();
        }

        /// <summary>
        /// Binding the same section and key again makes a second entry here, and both are written
        /// to the file, whereas BepInEx returns the entry already bound.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var entry = new ConfigEntry<T>(new ConfigDefinition(section, key), defaultValue, description);
            if (fileValues.TryGetValue(section + "." + key, out string text)) entry.Parse(text);
            entry.file = this;
            entries.Add(entry);
            Save();
            return entry;
        }

        /// <summary>Reads the file again; every bound entry takes the value the file sets for it.</summary>
        public void Reload()
        {
            fileValues = new Dictionary<string, string>();
            if (!File.Exists(ConfigFilePath)) return;
            string section = "";
            foreach (string raw in File.ReadAllLines(ConfigFilePath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2);
                else if (!line.StartsWith("#") && line.Contains("="))
                    fileValues[section + "." + line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            foreach (ConfigEntryBase e in entries)
                if (fileValues.TryGetValue(e.Definition.Section + "." + e.Definition.Key, out string text)) e.Parse(text);
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFilePath));
            var lines = new List<string>();
            if (owner != null) lines.Add("## Settings file was created by plugin " + owner.Name + " v" + owner.Version + Environment.NewLine + "## Plugin GUID: " + owner.GUID);
            foreach (var section in entries.GroupBy(e => e.Definition.Section))
            {
                lines.Add("");
                lines.Add("[" + section.Key + "]");
                foreach (ConfigEntryBase e in section)
                {
                    lines.Add("");
                    lines.Add("## " + e.Description);
                    lines.Add("# Setting type: " + e.DefaultBoxed.GetType().Name);
                    lines.Add("# Default value: " + new ConfigEntry<object>(e.Definition, e.DefaultBoxed, "").Serialize());
                    lines.Add(e.Definition.Key + " = " + e.Serialize());
                }
            }
            File.WriteAllLines(ConfigFilePath, lines);
        }
    }
}
