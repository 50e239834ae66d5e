// Stand-in for Unity's engine (UnityEngine): PlayerPrefs, kept in a text file (env UNITY_PLAYERPREFS, default PlayerPrefs.txt beside the program) rewritten on every change. Written for this game's calls; no renderer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> (type "int" or "string", value). File: one line per key, key TAB type TAB value, escaped.
        static Dictionary<string, KeyValuePair<string, string>> prefs;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt") : p;
            }
        }

        static Dictionary<string, KeyValuePair<string, string>> Prefs { get { if (prefs == null) Load(); return prefs; } }

        internal static void Load()
        {
            prefs = new Dictionary<string, KeyValuePair<string, string>>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] f = line.Split('\t');
                if (f.Length == 3) prefs[Unescape(f[0])] = new KeyValuePair<string, string>(f[1], Unescape(f[2]));
            }
        }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(FilePath, Prefs.Select(p => Escape(p.Key) + "\t" + p.Value.Key + "\t" + Escape(p.Value.Value)));
        }

        static string Get(string key, string type)
        {
            KeyValuePair<string, string> e;
            return Prefs.TryGetValue(key, out e) && e.Key == type ? e.Value : null;
        }

        static void Set(string key, string type, string value)
        {
            Prefs[key] = new KeyValuePair<string, string>(type, value);
            // Every change writes the whole file at once in this stub, whereas Unity keeps changes
            // in memory until Save is called or the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return int.TryParse(Get(key, "int"), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }

        public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
    }
}
