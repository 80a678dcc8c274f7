// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): values kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// No code in this stub throws this, whereas Unity throws it when the preferences exceed the
    /// storage allowed on the web platform.
    /// </summary>
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error)
            : base(error)
        {
        }
    }

    public class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        private static readonly object s_Lock = new object();
        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;
        private static bool s_Dirty;
        private static bool s_HookedExit;

        internal static void ResetCache()
        {
            lock (s_Lock)
            {
                s_Values = null;
                s_LoadedFrom = null;
                s_Dirty = false;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_LoadedFrom = FilePath;
                    s_Values = Load(s_LoadedFrom);
                    if (!s_HookedExit)
                    {
                        s_HookedExit = true;
                        // Unsaved changes reach the file only through an explicit Save or this
                        // exit hook, so a process that is killed loses them.
                        AppDomain.CurrentDomain.ProcessExit += (sender, args) => Save();
                    }
                }
                return s_Values;
            }
        }

        private static Dictionary<string, object> Load(string path)
        {
            var values = new Dictionary<string, object>();
            try
            {
                if (!File.Exists(path))
                    return values;
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path, Encoding.UTF8)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        JsonElement e = p.Value;
                        string type = e.GetProperty("type").GetString();
                        JsonElement v = e.GetProperty("value");
                        if (type == "int")
                            values[p.Name] = v.GetInt32();
                        else if (type == "float")
                            values[p.Name] = v.GetSingle();
                        else
                            values[p.Name] = v.GetString();
                    }
                }
            }
            catch (Exception e)
            {
                // A file that cannot be parsed is dropped as a whole, valid entries included, and
                // the next Save overwrites it.
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            return values;
        }

        private static void Set(string key, object value)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            lock (s_Lock)
            {
                Values[key] = value;
                s_Dirty = true;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object value;
                // A key stored with another type gives the default, so GetFloat on a key set with
                // SetInt returns defaultValue rather than a converted number.
                if (key != null && Values.TryGetValue(key, out value) && value is T)
                    return (T)value;
                return defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static string GetString(string key)
        {
            return Get(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }


        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                s_Dirty = true;
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                if (s_Values == null || !s_Dirty)
                    return;
                try
                {
                    using (var stream = new MemoryStream())
                    {
                        using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                        {
                            writer.WriteStartObject();
                            foreach (KeyValuePair<string, object> pair in s_Values)
                            {
                                writer.WriteStartObject(pair.Key);
                                if (pair.Value is int)
                                {
                                    writer.WriteString("type", "int");
                                    writer.WriteNumber("value", (int)pair.Value);
                                }
                                else if (pair.Value is float)
                                {
                                    writer.WriteString("type", "float");
                                    writer.WriteNumber("value", (float)pair.Value);
                                }
                                else
                                {
                                    writer.WriteString("type", "string");
                                    writer.WriteString("value", (string)pair.Value);
                                }
                                writer.WriteEndObject();
                            }
                            writer.WriteEndObject();
                        }
                        string dir = Path.GetDirectoryName(s_LoadedFrom);
                        if (!string.IsNullOrEmpty(dir))
                            Directory.CreateDirectory(dir);
                        File.WriteAllBytes(s_LoadedFrom, stream.ToArray());
                    }
                    s_Dirty = false;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: could not write " + s_LoadedFrom + ": " + e.Message);
                }
            }
        }
    }
}
