// Stand-in for the game engine's scripting API (UnityEngine): Time, Application, Debug, Screen, PlayerPrefs,
// Resources, LayerMask, scenes and the attributes scripts put on their members.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Platform, screen and storage answers come from environment variables, fixed values or a
    /// local JSON file here.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, tvOS = 31
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false; Unity returns true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
        /// <summary>
        /// Draws nothing; Unity shows these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 direction, Color color = default(Color), float duration = 0f) { }
    }

    public static class Application
    {
        /// <summary>
        /// Taken from the PLATFORM environment variable, defaulting to WindowsPlayer; Unity reports
        /// the platform actually running.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                var name = Environment.GetEnvironmentVariable("PLATFORM");
                return Enum.TryParse(name ?? "", true, out p) ? p : RuntimePlatform.WindowsPlayer;
            }
        }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform
        {
            get { var p = platform; return p == RuntimePlatform.Android || p == RuntimePlatform.IPhonePlayer; }
        }
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".helicopter-rescue");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string loadedLevelName { get; internal set; }
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
        public static float GetStreamProgressForLevel(string name) { return 1f; }
    }

    public enum CursorMode { Auto, ForceSoftware }
    // No window: the cursor and the immediate-mode GUI draw nothing.
    public static class Cursor { public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { } }
    public static class GUI { public static void Label(Rect position, string text) { } }

    public static class Screen
    {
        /// <summary>
        /// Fixed size; Unity reports the actual window or screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    // Kept as JSON in a file in persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                return values;
            }
        }
        internal static void Reload() { values = null; }
        public static int GetInt(string key, int defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }
        /// <summary>
        /// Unity keeps prefs in a platform store and writes them at quit or on PlayerPrefs.Save.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(values));
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.assets.Where(a => a.Key == path).Select(a => a.Value).FirstOrDefault(); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Engine.assets.Where(a => a.Key == path || a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Fixed table; Unity reads layer names from the project's Tags and Layers settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Collectible", "Wreckage", "Wall" };
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name); }
        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
