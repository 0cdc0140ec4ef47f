// Stand-in for the Unity engine: PlayerPrefs, kept in one JSON file, playerprefs.json, in the folder that GAME_SAVE_DIR names (default: ./save).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string FolderVariable = "GAME_SAVE_DIR";
        static Dictionary<string, object> keys;  // values: string or int; read lazily

        static string Folder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable(FolderVariable);
                return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : dir;
            }
        }
        static string FilePath => Path.Combine(Folder, "playerprefs.json");

        static Dictionary<string, object> Keys
        {
            get
            {
                if (keys != null) return keys;
                keys = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                    {
                        // Only JSON integers and strings are read back, and a value of any other
                        // type in the file is skipped.
                        if (p.Value.Type == JTokenType.Integer) keys[p.Name] = (int)p.Value;
                        else if (p.Value.Type == JTokenType.String) keys[p.Name] = (string)p.Value;
                    }
                return keys;
            }
        }

        public static void SetString(string key, string value) => Keys[key] = value ?? "";
        public static void SetInt(string key, int value) => Keys[key] = value;
        public static string GetString(string key, string defaultValue = "") => Keys.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Keys.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static void Save()
        {
            var json = new JObject();
            foreach (var kv in Keys) json[kv.Key] = JToken.FromObject(kv.Value);
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, json.ToString());
        }

        // Forgets the cache (unsaved keys too); the next use reads the file again.
        internal static void Reset() => keys = null;
    }
}
