// Stand-in for Unity's UnityEngine.PlayerPrefs: keys kept in a JSON file "PlayerPrefs.json" under
// Application.persistentDataPath, written on each change and read again when that folder changes.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values = new Dictionary<string, string>();
        static string _loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath ?? string.Empty, "PlayerPrefs.json"); }
        }

        // Values are kept as "s:text", "i:123" or "f:1.5" so a getter of another type sees no value.
        static string Get(string key, char type)
        {
            string path = FilePath;
            if (path != _loadedFrom)
            {
                _loadedFrom = path;
                _values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
            }
            string value;
            if (key != null && _values.TryGetValue(key, out value) && value.Length > 1 && value[0] == type)
                return value.Substring(2);
            return null;
        }

        static void Set(string key, char type, string value)
        {
            Get(null, type);
            _values[key] = type + ":" + value;
            // Every change is written to the file at once, whereas Unity keeps changes in memory
            // until Save or a normal quit.
            Save();
        }

        public static void Save()
        {
            Get(null, 's');
            string dir = Path.GetDirectoryName(_loadedFrom);
            if (dir.Length > 0)
                Directory.CreateDirectory(dir);
            File.WriteAllText(_loadedFrom, JsonSerializer.Serialize(_values));
        }

        public static bool HasKey(string key)
        {
            Get(key, 's');
            return key != null && _values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? string.Empty);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key, 'i');
            return value == null ? defaultValue : int.Parse(value);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString());
        }
    }
}
