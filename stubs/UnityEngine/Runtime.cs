// Stand-in for the Unity engine (UnityEngine): time, input, screen, logging, application, player prefs,
// resources and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode { None = 0, Space = 32, LeftShift = 304 }

    /// <summary>Input is set by the host: a key pressed or released shows in the next frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(),
            nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static void PressKey(KeyCode key) => nextDown.Add(key);
        public static void ReleaseKey(KeyCode key) => nextUp.Add(key);

        internal static void NextFrame()
        {
            down.Clear(); up.Clear();
            down.UnionWith(nextDown); up.UnionWith(nextUp);
            held.UnionWith(nextDown); held.ExceptWith(nextUp);
            nextDown.Clear(); nextUp.Clear();
        }

        internal static void Reset() { NextFrame(); NextFrame(); held.Clear(); mousePosition = Vector3.zero; }
    }

    /// <summary>The screen's size in pixels, set by the host.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Fixed at true in this stub, unlike Unity, which gives false in the editor outside play
        /// mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Starts at 30 here, while Unity starts at -1, meaning the platform's default rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = 30;

        /// <summary>The device's connection, set by the host.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void Log(LogType type, string message, string stackTrace = "")
        {
            Engine.Logs.Add(message);
            Console.WriteLine(type == LogType.Log ? message : $"{type}: {message}");
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(LogType.Log, message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Application.Log(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogError(object message) => Application.Log(LogType.Error, message?.ToString() ?? "Null");
        public static void LogException(Exception e) => Application.Log(LogType.Exception, $"{e.GetType().Name}: {e.Message}", e.StackTrace ?? "");
    }

    /// <summary>Keeps its values in a JSON file, in the folder UNITY_PLAYERPREFS_DIR names (else beside the assemblies).</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath => Path.Combine(
            Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR") ?? AppContext.BaseDirectory, "playerprefs.json");

        private static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Writes the whole file on every set, and DeleteKey and DeleteAll do the same, whereas
        /// Unity keeps changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        /// <summary>
        /// All values are kept as strings, so a key set with SetString whose text parses as a
        /// number reads back through GetInt. Unity keeps each key's type and gives the default for
        /// a string key.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>
    /// Loads what the host registered (prefabs), then text assets and blank sprites from the Resources folder
    /// beside the assemblies.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml" };

        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            if (Engine.resources.TryGetValue(path, out var registered)) return registered;
            var file = Path.Combine(Folder, path);
            var text = textExtensions.Select(e => file + e).FirstOrDefault(File.Exists);
            if (text != null) return new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
            if (!File.Exists(file + ".png")) return null;
            var bytes = File.ReadAllBytes(file + ".png");
            var texture = new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20)) { name = Path.GetFileName(path) };
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        private static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Raised once a loaded scene's objects have woken, before they start.</summary>
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Loads the scene the host registered for the index at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        internal static void Loaded(int index) => sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);

        internal static void Reset() => sceneLoaded = null;
    }
}
