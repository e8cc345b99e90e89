// Stand-in for Unity's host-facing statics: Application, Screen, Input/KeyCode, Time, Debug, SystemInfo, Cursor,
// Camera and IMGUI (GUI). Keys, pointer and IMGUI input come from the stand-in player's console; the browser
// (OpenURL), the cursor and the camera are hosts: they print or do nothing visible.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        internal static string appVersion = "1.0.0";
        internal static readonly List<string> openedUrls = new List<string>();
        public static string version { get { return appVersion; } }
        public static bool runInBackground { get; set; }
        public static string persistentDataPath { get { return Dir("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "XCape")); } }
        public static string temporaryCachePath { get { return Dir("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(Path.GetTempPath(), "XCape")); } }
        static string Dir(string setting, string fallback)
        {
            string d = Environment.GetEnvironmentVariable(setting);
            if (string.IsNullOrEmpty(d)) d = fallback;
            Directory.CreateDirectory(d);
            return d;
        }
        public static void OpenURL(string url) { openedUrls.Add(url); Console.Out.WriteLine("OpenURL " + url); }
        public static void Quit() { Player.quitRequested = true; }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        internal static int w = 1920, h = 1080;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
        /// <summary>
        /// dpi is fixed at 96 here; Unity reports the device's value, or 0 when it cannot tell.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true, autorotateToPortrait = true, autorotateToPortraitUpsideDown = true;
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; }
    }

    /// <summary>
    /// Only the keys listed exist here, with Unity's numbers; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, I = 105, Q = 113, V = 118, Delete = 127,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, JoystickButton0 = 330,
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> next = new HashSet<KeyCode>();
        internal static bool mouseHeld, mouseWasHeld, mouseNext, mousePressed;    // pressed: since the last frame, if only for a moment
        internal static Vector3 mousePos;
        internal static void BeginFrame()
        {
            last = held;
            held = new HashSet<KeyCode>(next);
            next.Clear();
            mouseWasHeld = mouseHeld || mousePressed;
            mousePressed = false;
            mouseHeld = mouseNext;
        }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !last.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && last.Contains(key); }
        public static Vector3 mousePosition { get { return mousePos; } }
        /// <summary>
        /// Only button 0 ever reads as held here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseWasHeld && !mouseHeld; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        internal static readonly List<string> lines = new List<string>();
        static readonly bool echo = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_LOG"));
        static void Write(string kind, object message)
        {
            string s = kind + (message == null ? "Null" : message.ToString());
            lines.Add(s);
            if (lines.Count > 5000) lines.RemoveRange(0, 1000);
            // Logs and warnings reach the console only when UNITY_LOG is set; Unity shows all
            // three kinds.
            if (echo || kind == "error: ") Console.Error.WriteLine(s);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogError(object message) { Write("error: ", message); }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
    }

    public enum CursorMode { Auto = 0 }
    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    /// <summary>The camera renders nothing here; it only answers its aspect.</summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// aspect is read-only here and always the screen's ratio; Unity's can be set and follows
        /// the camera's viewport.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        /// <summary>
        /// Camera.main ignores tags here and gives any Camera found; Unity gives an enabled camera
        /// tagged MainCamera, or null.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    /// <summary>IMGUI: controls drawn in OnGUI are recorded for `show`; the console's `gui LABEL [TEXT]` answers them.</summary>
    public class GUI
    {
        public delegate void WindowFunction(int id);
        internal sealed class Control { public string kind, label, text; }
        internal static List<Control> drawing = new List<Control>(), shown = new List<Control>();
        internal static readonly List<string> clicks = new List<string>();
        internal static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        static string lastLabel = "";
        internal static void BeginFrame() { drawing = new List<Control>(); lastLabel = ""; }
        internal static void EndFrame() { shown = drawing; }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            drawing.Add(new Control { kind = "Window", label = text });
            lastLabel = text;
            func(id);
            return clientRect;
        }
        public static void Label(Rect position, string text) { drawing.Add(new Control { kind = "Label", label = text }); lastLabel = text; }
        public static string TextField(Rect position, string text, int maxLength)
        {
            string v;
            if (texts.TryGetValue(lastLabel, out v)) { texts.Remove(lastLabel); text = v.Length > maxLength ? v.Substring(0, maxLength) : v; }
            drawing.Add(new Control { kind = "TextField", label = lastLabel, text = text });
            return text;
        }
        public static bool Button(Rect position, string text)
        {
            drawing.Add(new Control { kind = "Button", label = text });
            return clicks.Remove(text);
        }
    }
}
