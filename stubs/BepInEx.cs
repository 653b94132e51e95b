// Stand-in for BepInEx 6 (IL2CPP), the mod loader: the plug-in attribute and base class, the
// settings file in BepInEx/config, the log, and the chainloader's part of loading a plug-in.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = Version;
        }

        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; set; }
        public object Instance { get; set; }
    }

    public static class Paths
    {
        /// <summary>
        /// Resolved against the current working directory in this stub, whereas BepInEx builds the
        /// config path from its own root folder.
        /// </summary>
        public static string ConfigPath = Path.GetFullPath(Path.Combine("BepInEx", "config"));
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public ManualLogSource(string sourceName)
        {
            SourceName = sourceName;
        }

        public string SourceName { get; }

        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);

        private void Log(string level, object data) => Console.WriteLine($"[{level,-7}:{SourceName}] {data}");
    }

    public static class Logger
    {
        /// <summary>
        /// Returns a new source without adding it to Logger.Sources, unlike BepInEx, which
        /// registers every source it creates there.
        /// </summary>
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource(sourceName);
    }
}

namespace BepInEx.Configuration
{
    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
    }

    public class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
    {
        public AcceptableValueRange(T minValue, T maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public T MinValue { get; }
        public T MaxValue { get; }

        public override object Clamp(object value) =>
            MinValue.CompareTo(value) > 0 ? MinValue : MaxValue.CompareTo(value) < 0 ? MaxValue : value;
    }

    public class ConfigDescription
    {
        public ConfigDescription(string description, AcceptableValueBase acceptableValues = null)
        {
            Description = description;
            AcceptableValues = acceptableValues;
        }

        public string Description { get; }
        public AcceptableValueBase AcceptableValues { get; }
    }

    public class ConfigEntry<T>
    {
        private T _value;

        internal ConfigEntry(ConfigDescription description)
        {
            Description = description;
        }

        public ConfigDescription Description { get; }

        // A value outside the acceptable range is brought back inside it.
        public T Value
        {
            get => _value;
            set => _value = Description.AcceptableValues == null ? value : (T)Description.AcceptableValues.Clamp(value);
        }
    }

    public class ConfigFile
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _read = new Dictionary<string, string>();
        private readonly List<(string section, string key, ConfigDescription description, Func<object> value)> _bound =
            new List<(string section, string key, ConfigDescription description, Func<object> value)>();

        // Reads "Key = Value" lines under "[Section]" headers; lines starting with # are comments.
        public ConfigFile(string configPath)
        {
            _path = configPath;
            string section = "";
            foreach (string raw in File.Exists(configPath) ? File.ReadAllLines(configPath) : new string[0])
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2);
                }
                else if (!line.StartsWith("#") && equals > 0)
                {
                    _read[section + "." + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
            Bind(section, key, defaultValue, new ConfigDescription(description));

        // The value read from the file replaces the default, unless it cannot be read as a T.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            var entry = new ConfigEntry<T>(configDescription) { Value = defaultValue };
            if (_read.TryGetValue(section + "." + key, out string text))
            {
                try
                {
                    entry.Value = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
                }
                catch (Exception)
                {
                }
            }
            _bound.Add((section, key, configDescription, () => entry.Value));
            Save();
            return entry;
        }

        private void Save()
        {
            var text = new StringBuilder();
            foreach (var section in _bound.GroupBy(b => b.section))
            {
                text.AppendLine($"[{section.Key}]").AppendLine();
                foreach (var b in section)
                {
                    text.AppendLine("## " + b.description.Description);
                    text.AppendLine(b.key + " = " + Convert.ToString(b.value(), CultureInfo.InvariantCulture)).AppendLine();
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, text.ToString());
        }
    }
}

namespace BepInEx.Unity.IL2CPP
{
    public abstract class BasePlugin
    {
        protected BasePlugin()
        {
            BepInPlugin metadata = GetType().GetCustomAttribute<BepInPlugin>();
            Log = new ManualLogSource(metadata.Name);
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, metadata.GUID + ".cfg"));
        }

        public ManualLogSource Log { get; }
        public ConfigFile Config { get; }

        public abstract void Load();

        // Creates the component and hands it to the frame loop.
        public T AddComponent<T>() where T : MonoBehaviour
        {
            // The component is built from a zero pointer and only put in MonoBehaviour.Live, with
            // no GameObject, unlike BepInEx, which adds it to a GameObject it keeps alive.
            var component = (T)Activator.CreateInstance(typeof(T), IntPtr.Zero);
            MonoBehaviour.Live.Add(component);
            return component;
        }
    }

    public class IL2CPPChainloader
    {
        public static IL2CPPChainloader Instance { get; } = new IL2CPPChainloader();

        public Dictionary<string, PluginInfo> Plugins { get; } = new Dictionary<string, PluginInfo>();

        // Each plug-in type of the assembly is read from its [BepInPlugin], created, registered and loaded.
        public void LoadPlugins(Assembly assembly)
        {
            // Plug-ins come only from the given assembly, with no dependency ordering, and a type
            // without [BepInPlugin] fails here on the null metadata, where BepInEx leaves such a
            // type out.
            foreach (Type type in assembly.GetTypes().Where(t => typeof(BasePlugin).IsAssignableFrom(t) && !t.IsAbstract))
            {
                BepInPlugin metadata = type.GetCustomAttribute<BepInPlugin>();
                var plugin = (BasePlugin)Activator.CreateInstance(type);
                Plugins[metadata.GUID] = new PluginInfo { Metadata = metadata, Instance = plugin };
                plugin.Load();
            }
        }
    }
}
