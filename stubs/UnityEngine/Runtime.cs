// Stand-in for the Unity engine's runtime services (Time, Debug, Application, PlayerPrefs, Input,
// Touch and the inspector attributes). PlayerPrefs are kept in a JSON file, at the path in the
// environment variable UNITY_PLAYERPREFS or else PlayerPrefs.prefs.json in the working folder.
// Input has setters that the host (the start program, the tests) uses in place of a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's RequireComponent takes up to three types, in fields m_Type0 to m_Type2; this one
    /// keeps a single type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public static class Time
    {
        internal static bool inFixedStep;
        internal static double now, unscaledNow;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = EngineHost.frameTime;
        public static int frameCount { get; internal set; }
        public static float time { get { return (float)now; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float unscaledDeltaTime { get { return EngineHost.frameTime; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : EngineHost.frameTime * timeScale; } }

        internal static void Reset()
        {
            inFixedStep = false;
            now = unscaledNow = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum LogType
    {
        Error,
        /// <summary>
        /// Unity's LogType also has Assert, Warning and Exception, and there Error is 0 and Log is
        /// 3; here Log is 1, so a cast to int differs.
        /// </summary>
        Log
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (EngineHost.printLog)
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static int loadedLevel { get; internal set; }
        public static bool isEditor { get { return false; } }

        public static void LoadLevel(int index) { EngineHost.RequestLoad(index); }

        /// <summary>
        /// Only logs the address, whereas Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application > OpenURL: " + url); }

        internal static void RaiseLog(string text, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null)
                handler(text, string.Empty, type);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> _values;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? "PlayerPrefs.prefs.json" : path;
            }
        }

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string[]>();
                return _values;
            }
        }

        /// <summary>Drops what was not saved; the next read loads the file again.</summary>
        internal static void Reload() { _values = null; }

        static string Get(string key, string type)
        {
            string[] entry;
            return Values.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void SetString(string key, string value) { Values[key] = new[] { "string", value }; }
        public static void SetInt(string key, int value) { Values[key] = new[] { "int", value.ToString() }; }

        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v);
        }

        /// <summary>
        /// Only this call writes the file. Unity also writes prefs when the application quits, so
        /// values that are never saved here are lost on exit.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        static readonly HashSet<string> _buttons = new HashSet<string>();
        static readonly HashSet<string> _buttonsDown = new HashSet<string>();
        static readonly bool[] _mouseButtons = new bool[3];
        static readonly List<Touch> _touches = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return _touches.Count; } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        /// <summary>
        /// Returns the raw value with no smoothing, whereas Unity's GetAxis eases toward the input
        /// by the axis's sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static float GetAxisRaw(string axisName)
        {
            float value;
            // An axis that was never set gives 0 here, and GetButtonDown gives false for an
            // unknown button. Unity throws an ArgumentException for names that are not in its
            // input settings.
            return _axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetButtonDown(string buttonName) { return _buttonsDown.Contains(buttonName); }
        public static bool GetMouseButton(int button) { return _mouseButtons[button]; }

        // The host's part: what a keyboard, mouse or touch screen would report.
        public static void SetAxis(string axisName, float value) { _axes[axisName] = Mathf.Clamp(value, -1f, 1f); }

        /// <summary>A press counts as "down" for the frame that follows it.</summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed && _buttons.Add(buttonName))
                _buttonsDown.Add(buttonName);
            if (!pressed)
                _buttons.Remove(buttonName);
        }

        public static void SetTouches(params Touch[] touches) { _touches.Clear(); _touches.AddRange(touches); }

        internal static void EndFrame() { _buttonsDown.Clear(); }

        internal static void Reset()
        {
            _axes.Clear();
            _buttons.Clear();
            _buttonsDown.Clear();
            Array.Clear(_mouseButtons, 0, _mouseButtons.Length);
            _touches.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
