// Stands in for the Unity engine: Resources read from the Resources folder beside the program, the
// player's prefs kept in a plain text file, and audio that prints what it plays.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// A TextAsset is read from Resources/path.txt (null when there is none); any other asset is
        /// a blank placeholder named after its path.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
            }
            return new T { name = path };
        }
    }

    /// <summary>
    /// Kept in the file that PLAYERPREFS_FILE names (PlayerPrefs.txt in the working folder by
    /// default), a key and its value a line, tab-separated.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; }
        }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] pair = line.Split('\t');
                            prefs[pair[0]] = pair[1];
                        }
                    }
                }
                return prefs;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value.ToString();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Prefs)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// The device: prints the clip it plays.
    /// </summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[audio] " + clip.name);
        }
    }
}
