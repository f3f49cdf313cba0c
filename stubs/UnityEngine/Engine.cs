// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// Time, Input, Debug, Application (OpenURL only logs the address), Screen, GUI, Gizmos, attributes, exceptions, Analytics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut, dt, udt;
        internal static float fixedDt = 0.02f, scale = 1f;
        internal static bool inFixed;
        static int frame;

        internal static void Advance(float step)
        {
            frame++;
            udt = step; ut += step;
            dt = step * scale; t += dt;
        }
        internal static void Reset() { t = ut = dt = udt = 0; frame = 0; fixedDt = 0.02f; scale = 1f; inFixed = false; }

        public static float deltaTime => inFixed ? fixedDt : (float)dt;
        public static float unscaledDeltaTime => (float)udt;
        public static float fixedDeltaTime { get => fixedDt; set => fixedDt = value; }
        public static float time => (float)t;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static int frameCount => frame;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static Vector3 mouse;
        internal static HashSet<int> buttons = new HashSet<int>();
        internal static HashSet<string> pendingUp = new HashSet<string>(), up = new HashSet<string>();

        internal static void BeginFrame() { up = pendingUp; pendingUp = new HashSet<string>(); }
        internal static void EndFrame() => up.Clear();
        internal static void Reset() { touches = new Touch[0]; mouse = Vector3.zero; buttons.Clear(); pendingUp.Clear(); up.Clear(); }

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Every name is accepted and is true only during the Step frame that follows
        /// EngineHost.PressButtonUp; Unity throws an ArgumentException for names missing from its
        /// Input Manager.
        /// </summary>
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
    }

    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            // Writes only when EngineHost.LogToConsole is on, while Unity's Debug calls always
            // reach its log.
            if (EngineHost.LogToConsole) Console.WriteLine(prefix + (message ?? "Null"));
        }
        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Czech = 7, English = 10, French = 14, German = 15, Italian = 21, Polish = 27,
        Russian = 30, Slovak = 32, Spanish = 34, Ukrainian = 38, Unknown = 42
    }

    public static class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer :
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url + " (no browser or store here)");
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, where Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Both draw nothing, unlike Unity, which renders the label during OnGUI.
        /// </summary>
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public class UnassignedReferenceException : SystemException
    {
        public UnassignedReferenceException() { }
        public UnassignedReferenceException(string message) : base(message) { }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>
        /// Only logs the event and answers Ok; Unity's Analytics sends it to its service.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics.CustomEvent " + customEventName + ": " + string.Join(", ", eventData ?? new Dictionary<string, object>()));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Assertions
{
}
