// Stand-in for the Unity engine: PlayerPrefs.
// Stored in the file <Application.persistentDataPath>/PlayerPrefs.txt, written at once on each Set and Delete.
// Application.persistentDataPath is settable (Application.persistentDataPath = dir), or taken from the
// environment variable UNITY_PERSISTENT_DATA_PATH, else $HOME/.config/unity3d/Game/<productName>.
// The file holds one entry a line: type (i or s), key and value, tab-separated, with \\ \t \n \r escaped.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, KeyValuePair<char, string>> entries;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, KeyValuePair<char, string>> Entries
        {
            get
            {
                string file = FilePath;
                // Unlike Unity, which keeps one store, this stub drops its cached entries and
                // reads the file again whenever Application.persistentDataPath points somewhere
                // new, so a changed path switches to that file's entries.
                if (entries != null && loadedFrom == file) return entries;
                entries = new Dictionary<string, KeyValuePair<char, string>>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3 && parts[0].Length == 1)
                            entries[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
                    }
                return entries;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Save()
        {
            var sb = new StringBuilder();
            foreach (var e in entries) sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, sb.ToString(), new UTF8Encoding(false));
        }

        static void Set(string key, char type, string value)
        {
            Entries[key] = new KeyValuePair<char, string>(type, value);
            Save();
        }

        static string Get(string key, char type)
        {
            KeyValuePair<char, string> e;
            return Entries.TryGetValue(key, out e) && e.Key == type ? e.Value : null;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

        /// 0 if the key is missing or holds no integer.
        public static int GetInt(string key)
        {
            string v = Get(key, 'i');
            return v != null ? int.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0;
        }

        /// "" if the key is missing or holds no string.
        public static string GetString(string key) { return Get(key, 's') ?? ""; }

        public static bool HasKey(string key) { return Entries.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Entries.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Entries.Clear();
            Save();
        }

        /// <summary>
        /// Not part of Unity: forgets the cache and its path without touching the file, so the next
        /// call reloads from disk.
        /// </summary>
        internal static void Clear() { entries = null; loadedFrom = null; }
    }
}
