// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and in the text file Engine.PrefsFile when set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        static string file;

        /// <summary>Setting it loads the file's keys (lines "i|f|s key value", key and value URL-escaped).</summary>
        internal static string File
        {
            get { return file; }
            set
            {
                file = value;
                data.Clear();
                if (file == null || !System.IO.File.Exists(file)) return;
                foreach (var p in System.IO.File.ReadAllLines(file).Select(l => l.Split(' ')).Where(p => p.Length == 3))
                {
                    string v = Uri.UnescapeDataString(p[2]);
                    data[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                        : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
            }
        }

        public static bool HasKey(string key) => data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteKey(string key)
        {
            data.Remove(key);
            Save();
        }

        /// <summary>
        /// Every set or delete rewrites the whole file at once here, whereas Unity's PlayerPrefs
        /// keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, object value)
        {
            data[key] = value;
            Save();
        }

        public static void Save()
        {
            if (file == null) return;
            System.IO.File.WriteAllLines(file, data.Select(kv => (kv.Value is int ? "i " : kv.Value is float ? "f " : "s ")
                + Uri.EscapeDataString(kv.Key) + " " + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Reset()
        {
            file = null;
            data.Clear();
        }
    }
}
