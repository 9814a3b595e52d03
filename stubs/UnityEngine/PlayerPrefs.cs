// Stand-in for the Unity engine's PlayerPrefs: a store kept in memory; where the environment
// variable PLAYERPREFS names a JSON file, it is read from there at start and written back on
// Save() and at the end of the run, as a device keeps a player's progress between runs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> store;

        static Dictionary<string, object> Store
        {
            get
            {
                if (store == null) Load();
                return store;
            }
        }

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS"); } }

        static void Load()
        {
            store = new Dictionary<string, object>();
            var path = FilePath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            var saved = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(File.ReadAllText(path));
            if (saved == null) return;
            foreach (var kv in saved.GetValueOrDefault("int") ?? new Dictionary<string, object>()) store[kv.Key] = Convert.ToInt32(kv.Value);
            foreach (var kv in saved.GetValueOrDefault("float") ?? new Dictionary<string, object>()) store[kv.Key] = Convert.ToSingle(kv.Value);
            foreach (var kv in saved.GetValueOrDefault("string") ?? new Dictionary<string, object>()) store[kv.Key] = Convert.ToString(kv.Value);
        }

        public static void Save()
        {
            var path = FilePath;
            if (string.IsNullOrEmpty(path)) return;
            var saved = new Dictionary<string, Dictionary<string, object>>
            {
                ["int"] = new Dictionary<string, object>(), ["float"] = new Dictionary<string, object>(), ["string"] = new Dictionary<string, object>()
            };
            foreach (var kv in Store)
                saved[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = kv.Value;
            File.WriteAllText(path, JsonConvert.SerializeObject(saved, Formatting.Indented));
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Store.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Store[key] = value; }
        public static float GetFloat(string key, float defaultValue) { return Store.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { Store[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Store.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Store[key] = value; }
        public static void DeleteKey(string key) { Store.Remove(key); }
        public static void DeleteAll() { Store.Clear(); }
    }
}
