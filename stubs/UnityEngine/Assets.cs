// Stand-in for the Unity engine: assets, saved preferences, scenes, sound, animation and logging.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public static class Application
    {
        private static string data_path = Path.Combine(Environment.CurrentDirectory, "saves");

        /// <summary>
        /// The folder for saves and preferences; the host may point it elsewhere.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(data_path);
                return data_path;
            }
            set { data_path = value; }
        }
    }

    /// <summary>
    /// Kept in a file under Application.persistentDataPath, so the values last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string loaded_from;

        private static string FilePath()
        {
            string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
            if (file != loaded_from)
            {
                loaded_from = file;
                values.Clear();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                        values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            }
            return file;
        }

        private static void Set(string key, string value)
        {
            string file = FilePath();
            values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }

        private static string Get(string key)
        {
            FilePath();
            return values.TryGetValue(key, out string value) ? value : null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string value = Get(key);
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// One asset per file in Resources/path beside the program, named after the file, in
        /// name order.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder))
                return new T[0];
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            T[] assets = new T[files.Length];
            for (int i = 0; i < files.Length; i++)
                assets[i] = new T { name = Path.GetFileNameWithoutExtension(files[i]) };
            return assets;
        }
    }

    namespace SceneManagement
    {
        /// <summary>
        /// The host registers a builder for each scene name. A load happens at the end of the
        /// frame: every object of the scene is destroyed and the builder makes the new one.
        /// </summary>
        public static class SceneManager
        {
            internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
            internal static string pending;

            public static void Register(string sceneName, Action build)
            {
                builders[sceneName] = build;
            }

            public static void LoadScene(string sceneName)
            {
                pending = sceneName;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;

        // Nothing is animated here.
        public void SetTrigger(string name)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The device: a vibration is only reported.
    /// </summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Handheld.Vibrate");
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
