// Engine stand-in: Time, Application (levels, quit, platform), Resources, Debug, PlayerPrefs and Screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float realDelta)
        {
            deltaTime = realDelta * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Fixed to LinuxPlayer whatever the host runs on, unlike Unity, which reports the actual
        /// platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string loadedLevelName { get { return Engine.loadedLevel >= 0 ? Engine.scenes[Engine.loadedLevel].Key : ""; } }

        public static void LoadLevel(int index) { Engine.RequestLoad(index); }

        public static void LoadLevel(string name) { Engine.RequestLoad(LevelIndex(name)); }

        public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(LevelIndex(name)); }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(index);
            Engine.pendingLoadOperation = op;
            return op;
        }

        static int LevelIndex(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            return index;
        }

        public static void Quit() { Engine.quitRequested = true; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>The host registers the objects (prefabs, textures, ...) that its scenes keep under Resources.</summary>
        public static void Register(string path, Object obj) { registered[path] = obj; }

        /// <summary>
        /// Any file named path plus an extension under a Resources folder beside the binary comes
        /// back as a TextAsset, whatever its type, before registered objects are tried; Unity
        /// returns the built asset of its own type.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (Directory.Exists(folder))
            {
                string dir = Path.GetDirectoryName(Path.Combine(folder, path));
                string file = Path.GetFileName(path);
                if (Directory.Exists(dir))
                    foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
                        return new TextAsset(File.ReadAllText(candidate)) { name = file };
            }
            return registered.TryGetValue(path, out Object obj) ? obj : null;
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host prints them.</summary>
        public static Action<string> sink = Console.WriteLine;

        public static void Log(object message) { sink(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { sink("Warning: " + message); }
        public static void LogError(object message) { sink("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920x1080 here, unlike Unity, which reports the actual window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }
}
