// Stand-in for the Unity engine's PlayerPrefs (UnityEngine), kept in a small JSON file; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static string path;
        static Store store;

        /// <summary>Stub-only: the file; default from env UNITY_PLAYERPREFS, else playerprefs.json in the current directory.</summary>
        public static string FilePath
        {
            get
            {
                if (path == null) { string env = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS"); path = string.IsNullOrEmpty(env) ? "playerprefs.json" : env; }
                return path;
            }
            set { path = value; store = null; }
        }

        static Store Current
        {
            get
            {
                if (store != null) return store;
                try { if (File.Exists(FilePath)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + FilePath + ": " + e.Message); }
                return store ??= new Store();
            }
        }

        public static void Save()
        {
            string full = Path.GetFullPath(FilePath), tmp = full + ".tmp";
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllText(tmp, JsonSerializer.Serialize(Current, options));
            File.Move(tmp, full, true);
        }

        public static int GetInt(string key, int defaultValue = 0) => Current.ints.TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// The file is rewritten on every SetInt and DeleteAll; Unity keeps such changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Current.ints[key] = value; Save(); }
        public static bool HasKey(string key) => Current.ints.ContainsKey(key);
        public static void DeleteAll() { store = new Store(); Save(); }
    }
}
