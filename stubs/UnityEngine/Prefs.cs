// Stand-in for the Unity engine: PlayerPrefs, in memory and written through to the JSON file PLAYERPREFS_FILE names
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>The saved form: one table a value type, as Unity keeps a key's type.</summary>
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_store = Read();

        // A reset is a new launch: it sees the saves of PLAYERPREFS_FILE, or none when it is unset.
        private static void ResetStatics() { s_store = Read(); }

        private static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }

        private static Store Read()
        {
            string file = File;
            return string.IsNullOrEmpty(file) || !System.IO.File.Exists(file) ? new Store() : JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(file));
        }

        public static void Save()
        {
            string file = File;
            if (!string.IsNullOrEmpty(file)) { System.IO.File.WriteAllText(file, JsonSerializer.Serialize(s_store)); }
        }

        /// <summary>
        /// Set and DeleteKey write the whole file after every change, while Unity holds changes in
        /// memory until Save or a normal quit.
        /// </summary>
        private static void Set<T>(Dictionary<string, T> table, string key, T value)
        {
            Remove(key);
            table[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { Set(s_store.Ints, key, value); }
        public static void SetFloat(string key, float value) { Set(s_store.Floats, key, value); }
        public static void SetString(string key, string value) { Set(s_store.Strings, key, value); }

        public static int GetInt(string key, int defaultValue = 0) { return s_store.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return s_store.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return s_store.Strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static bool HasKey(string key) { return s_store.Ints.ContainsKey(key) || s_store.Floats.ContainsKey(key) || s_store.Strings.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        private static void Remove(string key)
        {
            s_store.Ints.Remove(key);
            s_store.Floats.Remove(key);
            s_store.Strings.Remove(key);
        }
    }
}
