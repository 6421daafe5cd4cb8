// Stand-in for Unity's runtime services (Time, Input, Debug, Application, PlayerPrefs, Screen),
// written from how the game's scripts call them. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        /// <summary>The frame's 0.02 s times timeScale; a fixed step inside FixedUpdate.</summary>
        public static float deltaTime => World.inFixed ? World.FrameTime : World.FrameTime * timeScale;
    }

    /// <summary>
    /// Only the keys the game uses are defined, and Space is 0 here, unlike Unity's KeyCode, which
    /// has many more keys and gives Space the value 32.
    /// </summary>
    public enum KeyCode { Space, Escape, LeftArrow, RightArrow, DownArrow, LeftControl, A, D, F, S, X, Z }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>True on the first frame the key is down.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public static class Application
    {
        /// <summary>Quits at the end of the frame, after its Destroys, and ends the host's loop.</summary>
        public static void Quit() => World.quitting = true;
    }

    /// <summary>Kept in a file (the host may name it), so values last from one run to the next.</summary>
    public static class PlayerPrefs
    {
        internal static string file = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(file)) return values;
                foreach (string[] f in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                    values[f[0]] = f[1] == "int" ? int.Parse(f[2], CultureInfo.InvariantCulture)
                        : f[1] == "float" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
                return values;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Write();
        }

        static void Write() => File.WriteAllLines(file, Values.Select(p =>
            $"{p.Key}\t{(p.Value is int ? "int" : p.Value is float ? "float" : "string")}\t{Convert.ToString(p.Value, CultureInfo.InvariantCulture)}"));

        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Write();
        }

        internal static void Reload() => values = null;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    /// <summary>The display's stand-in: its modes (the host may set them) and the current one.</summary>
    public static class Screen
    {
        internal static Resolution[] modes;

        static Screen() => Reset();

        public static Resolution[] resolutions => modes;
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static FullScreenMode fullScreenMode { get; private set; }

        /// <summary>
        /// The new size and mode take effect at once, whereas Unity applies a resolution change
        /// only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }

        internal static void Reset()
        {
            modes = new[] { new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
            SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
        }
    }
}
