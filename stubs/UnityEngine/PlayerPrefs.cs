// Stand-in for the engine's PlayerPrefs (UnityEngine): kept in memory; Save writes them to filePath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string path;

        // Where Save writes; setting it reads the file back if there is one.
        public static string filePath
        {
            get { return path; }
            set
            {
                path = value;
                if (path != null && File.Exists(path)) Read();
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            prefs.Remove(key);
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }

        // One line a pref: type letter, key and value, tab separated and escaped.
        public static void Save()
        {
            // With no filePath set, Save keeps the prefs only in memory, unlike the engine, which
            // writes them to its platform store.
            if (path == null) return;
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in prefs)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : pair.Value.ToString();
                lines.Add(type + "\t" + Escape(pair.Key) + "\t" + Escape(value));
            }
            File.WriteAllLines(path, lines, new UTF8Encoding(false));
        }

        static void Read()
        {
            // Reading replaces every pref held in memory, so values set before filePath is
            // assigned are lost.
            prefs.Clear();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                // Lines that do not split into exactly three tab-separated parts are skipped
                // without an error.
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "i") prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else prefs[key] = value;
            }
        }

        static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string text)
        {
            var builder = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    c = text[++i];
                    if (c == 't') c = '\t';
                    else if (c == 'n') c = '\n';
                    else if (c == 'r') c = '\r';
                }
                builder.Append(c);
            }
            return builder.ToString();
        }

        // For Engine.Reset: forgets the prefs in memory and the file.
        internal static void Reset()
        {
            prefs.Clear();
            path = null;
        }
    }
}
