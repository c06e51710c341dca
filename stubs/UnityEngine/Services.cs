// Stand-in for Unity's runtime services (Unity engine, not rebuilt): Time, Debug, PlayerPrefs saved
// under persistentDataPath, Resources read from Assets/Resources (blank placeholders for missing art),
// Application as an Android phone (its paths and network set by the host), a 1080×1920 Screen, Input
// (mouse buttons and touches as the host feeds them) and Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }
        internal static void LevelLoaded() { timeSinceLevelLoad = 0; }
        internal static void ResetClock() { time = deltaTime = unscaledDeltaTime = timeSinceLevelLoad = 0; frameCount = 0; timeScale = 1; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Write(Convert.ToString(message)); }
        public static void LogError(object message) { Engine.Write("Error: " + message); }
        /// <summary>
        /// Draws nothing here; Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Saved to playerprefs.json under persistentDataPath on every change, read back at Boot.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Reload()
        {
            values = System.IO.File.Exists(File)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, JsonElement>();
        }
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values)); }
        /// <summary>
        /// Every Set writes the whole file at once, while Unity keeps changes in memory until Save
        /// or a normal quit.
        /// </summary>
        static void Set(string key, object value) { values[key] = JsonSerializer.SerializeToElement(value); Save(); }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>The folder that stands for Assets/Resources: copied next to the built program.</summary>
        public static string Root { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Register(string path, Object asset) { registered[path] = asset; }
        internal static void ClearCache() { cache.Clear(); registered.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object r) && type.IsInstanceOfType(r)) return r;
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out Object c)) return c;
            Object asset = null;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in new[] { ".json", ".txt", ".bytes", ".csv", ".xml" })
                {
                    string file = Path.Combine(Root, path + ext);
                    if (System.IO.File.Exists(file)) { asset = new TextAsset(System.IO.File.ReadAllBytes(file)) { name = Path.GetFileName(path) }; break; }
                }
                if (asset == null && type == typeof(TextAsset)) return null;
            }
            // A missing resource yields a blank placeholder that is cached under its type and
            // path, where Unity returns null; only a missing TextAsset still gives null.
            if (asset == null)
            {
                // Art is not shipped: a blank placeholder of the asked type stands in for it.
                Type t = type == typeof(Object) ? typeof(Texture2D) : type;
                if (t == typeof(GameObject)) asset = new GameObject(Path.GetFileName(path), true) { isPlaceholder = true };
                else if (typeof(Component).IsAssignableFrom(t)) asset = new GameObject(Path.GetFileName(path), true) { isPlaceholder = true }.AddComponent(t);
                else { asset = (Object)Activator.CreateInstance(t, true); asset.name = Path.GetFileName(path); }
            }
            cache[key] = asset;
            return asset;
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    /// <summary>The device: an Android phone whose package folder and data folder are host settings.</summary>
    public static class Application
    {
        public static RuntimePlatform platform { get; } = RuntimePlatform.Android;
        /// <summary>
        /// These paths and the network state can be set here, while Unity's are read-only and come
        /// from the device.
        /// </summary>
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "package");
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "persistent");
        public static string streamingAssetsPath { get { return "jar:file://" + dataPath + "!/assets"; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed, whatever device Unity would report.
        /// </summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    public static class Handheld
    {
        public static int VibrateCount { get; private set; }
        public static void Vibrate() { VibrateCount++; Engine.Write("Handheld.Vibrate"); }
    }

    public enum KeyCode { Space = 32, A = 97, C = 99, D = 100, G = 103, K = 107, L = 108, O = 111, P = 112, Q = 113, R = 114, T = 116, Y = 121 }
    public enum TouchPhase { Began }
    public struct Touch
    {
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    /// <summary>Input as the host feeds it: mouse or touch state for the coming frames.</summary>
    public static class Input
    {
        /// <summary>
        /// No setter exists, so the mouse position is always zero here; Unity reports the pointer's
        /// place.
        /// </summary>
        public static Vector3 mousePosition { get; }
        public static readonly bool[] MouseHeld = new bool[3];
        public static readonly bool[] MouseDown = new bool[3];
        public static readonly bool[] MouseUp = new bool[3];
        public static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
        public static readonly List<Touch> Touches = new List<Touch>();
        public static bool GetMouseButton(int button) { return MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return MouseUp[button]; }
        public static bool GetKeyUp(KeyCode key) { return KeysUp.Contains(key); }
        public static int touchCount { get { return Touches.Count; } }
        public static Touch GetTouch(int index) { return Touches[index]; }
    }
}
