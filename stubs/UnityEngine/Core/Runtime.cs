// Stands in for UnityEngine's Time, Debug, Application, Screen, Input, PlayerPrefs, Gizmos and the
// script attributes (SerializeField, HideInInspector, RequireComponent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android }
    public enum ScreenOrientation { Portrait }

    public static class Time
    {
        internal static double timeD;
        /// <summary>
        /// Always 0.02, the step of Engine.Step, where Unity's deltaTime varies per frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        /// <summary>
        /// Stepped game time here, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)timeD; } }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
    }

    public static class Application
    {
        public static readonly string dataPath, streamingAssetsPath, persistentDataPath;
        public static bool runInBackground;
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        static Application()
        {
            string repo = Repo(Directory.GetCurrentDirectory()) ?? Repo(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();
            dataPath = Path.Combine(repo, "Assets");
            streamingAssetsPath = dataPath + "/StreamingAssets";
            persistentDataPath = Environment.GetEnvironmentVariable("FISH_SAVE_DIR") ?? Path.Combine(repo, "Saves");
            Directory.CreateDirectory(persistentDataPath);
        }
        static string Repo(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return d.FullName;
            return null;
        }
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight;
    }

    // nothing is ever pressed: the host drives the game through its UI
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;
        static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, int> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(File_) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(File_)) : new Dictionary<string, int>();
                return prefs;
            }
        }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return Prefs.TryGetValue(key, out int v) ? v : 0; }
        /// <summary>
        /// Writes the file on every SetInt, where Unity writes on PlayerPrefs.Save or at quit.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        static void Save() { File.WriteAllText(File_, JsonSerializer.Serialize(Prefs)); }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored; Unity adds the required component along with the script.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
