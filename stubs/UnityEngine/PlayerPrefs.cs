// Stand-in for the Unity engine: PlayerPrefs (kept in PlayerPrefs.txt under persistentDataPath)
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value keeps its kind: a key set as an int reads as the default through GetFloat.
        private static Dictionary<string, object> values;
        private static string loadedPath;

        internal static void Reset()
        {
            values = null;
            loadedPath = null;
        }

        private static string FilePath
        {
            get
            {
                string dir = Application.persistentDataPath;
                return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, "PlayerPrefs.txt");
            }
        }

        // Loaded on first use after a reset, and again when persistentDataPath changes.
        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || path != loadedPath)
                {
                    values = new Dictionary<string, object>();
                    loadedPath = path;
                    if (path != null && File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3)
                            {
                                continue;
                            }
                            string key = Unescape(parts[1]);
                            string text = Unescape(parts[2]);
                            if (parts[0] == "i")
                            {
                                values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                            }
                            else if (parts[0] == "f")
                            {
                                values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                            }
                            else if (parts[0] == "s")
                            {
                                values[key] = text;
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        // Every change is written at once, so values last even when the process is ended.
        public static void Save()
        {
            string path = FilePath;
            Dictionary<string, object> all = Values;
            // With an empty persistentDataPath nothing is written, so values live only in memory
            // until a reset or a path change; Unity always has its own place to keep them.
            if (path == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in all)
            {
                string kind = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
                    : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
            File.Move(temp, path, true);
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    c = s[i] == 't' ? '\t' : (s[i] == 'n' ? '\n' : (s[i] == 'r' ? '\r' : s[i]));
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
