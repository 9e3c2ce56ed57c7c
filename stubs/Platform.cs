// Stand-in for what the Unity engine talks to on the device: PlayerPrefs storage (a plain file),
// the application and its data folder, random numbers, the log, the clock, the speaker, the
// Android activity (prints what is called on it) and the ad service (no rewarded video is ever
// ready unless a test's own call says so).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Debug
    {
        /// <summary>The engine's log: standard error, apart from what the player sees.</summary>
        public static void Log(object message) => Console.Error.WriteLine("log: " + message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>max excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);

        /// <summary>max included.</summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Application
    {
        public static bool isEditor => false;

        /// <summary>PERSISTENT_DATA_PATH when set, else a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "jigsaw-puzzle");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The device's browser.</summary>
        public static void OpenURL(string url) => Console.WriteLine("browser: opens " + url);

        /// <summary>Loads the scene that the host registered under that name, on the next frame.</summary>
        public static void LoadLevel(string name) => EngineHost.sceneToLoad = name;
    }

    /// <summary>Kept as "i:", "f:" or "s:" and the value, in PlayerPrefs.json in the data folder.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                string file = FilePath;
                if (file != loadedFrom)
                {
                    loadedFrom = file;
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static string Get(string key, string kind) =>
            Values.TryGetValue(key, out string value) && value.StartsWith(kind) ? value.Substring(kind.Length) : null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Get(key, "s:") ?? "";
        public static int GetInt(string key) => int.Parse(Get(key, "i:") ?? "0", CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.Parse(Get(key, "f:") ?? "0", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = "s:" + value;
        public static void SetInt(string key, int value) => Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public class AudioClip : Object { }

    /// <summary>The speaker: prints what it plays and stops; a muted source plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake;
        public bool mute;

        void Awake()
        {
            if (playOnAwake)
                Play();
        }

        public void Play()
        {
            if (!mute)
                Console.WriteLine("speaker: plays " + clip.name + " from the start");
        }

        public void Stop() => Console.WriteLine("speaker: stops " + clip.name);

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!mute)
                Console.WriteLine("speaker: plays " + oneShot.name);
        }
    }

    /// <summary>The device's Java side: prints every call made on it.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string javaName;

        public AndroidJavaObject(string className) { javaName = className; }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);

        public void Call(string methodName, params object[] args) =>
            Console.WriteLine("device: " + javaName + "." + methodName + "(" + string.Join(", ", args) + ")");

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>The ad service: answers whether a rewarded video is ready to show.</summary>
    public static class RewardedVideo
    {
        static bool ready;

        public static bool IsReady() => ready;

        /// <summary>For tests alone.</summary>
        public static void SetReady(bool value) => ready = value;
    }
}
