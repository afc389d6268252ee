// Stand-in for UnityEngine.PlayerPrefs: the values live in the plain text file PlayerPrefs.txt in the working
// directory, one "key=value" a line, and the file is written on every change, so they last from one run to the next.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        public static bool HasKey(string key)
        {
            return PlayerPrefs.Load().ContainsKey(key);
        }

        public static string GetString(string key)
        {
            PlayerPrefs.Load().TryGetValue(key, out string value);
            return value ?? string.Empty;
        }

        public static int GetInt(string key)
        {
            // Unlike Unity, which keeps ints, floats and strings apart so GetInt gives 0 for a key
            // set with SetString, this stub parses the stored text, so a string "5" reads as 5 and
            // text that does not parse as 0.
            int.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);
            return value;
        }

        public static float GetFloat(string key)
        {
            float.TryParse(PlayerPrefs.GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
            return value;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> values = PlayerPrefs.Load();
            values[key] = value;
            PlayerPrefs.Save(values);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void DeleteKey(string key)
        {
            Dictionary<string, string> values = PlayerPrefs.Load();
            values.Remove(key);
            PlayerPrefs.Save(values);
        }

        public static void DeleteAll()
        {
            PlayerPrefs.Save(new Dictionary<string, string>());
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (File.Exists(PlayerPrefs.FileName))
            {
                foreach (string line in File.ReadAllLines(PlayerPrefs.FileName))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        values[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            return values;
        }

        private static void Save(Dictionary<string, string> values)
        {
            File.WriteAllLines(PlayerPrefs.FileName, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
