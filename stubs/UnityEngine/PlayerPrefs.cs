// Stand-in for the game engine's PlayerPrefs: typed key/value settings kept in a file under EngineLoop.PersistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Changes stay in memory until Save (or EngineLoop.Quit) writes the file, as on a device.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string[]> _values = Read();

        /// <summary>
        /// Prefs are kept as one JSON file mapping each key to its kind and text under this path,
        /// while the engine keeps them in platform storage, such as the Windows registry for
        /// standalone players.
        /// </summary>
        private static string FilePath => Path.Combine(EngineLoop.PersistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, string[]> Read()
        {
            string path = FilePath;
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path))
                : new Dictionary<string, string[]>();
        }

        internal static void Load()
        {
            _values = Read();
        }

        public static void Save()
        {
            Directory.CreateDirectory(EngineLoop.PersistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
        }

        private static string Get(string key, string kind)
        {
            string[] entry;
            return _values.TryGetValue(key, out entry) && entry[0] == kind ? entry[1] : null;
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key) => GetFloat(key, 0f);

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "float");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue) => Get(key, "string") ?? defaultValue;

        public static void SetInt(string key, int value) => _values[key] = new[] { "int", value.ToString(CultureInfo.InvariantCulture) };

        public static void SetFloat(string key, float value) => _values[key] = new[] { "float", value.ToString("R", CultureInfo.InvariantCulture) };

        public static void SetString(string key, string value) => _values[key] = new[] { "string", value };

        public static bool HasKey(string key) => _values.ContainsKey(key);

        public static void DeleteKey(string key) => _values.Remove(key);
    }
}
