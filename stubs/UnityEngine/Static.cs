// Stand-in for the Unity engine's static services (UnityEngine): time, screen, input and platform
// values that a host sets, logging to the console, Gizmos that record what they are asked to
// draw, Resources loaded from the project's Resources folder, attributes and enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace UnityEngine;

public static class Time
{
    public static float time { get; private set; }
    public static float deltaTime { get; private set; }
    public static float realtimeSinceStartup { get; private set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;

    /// <summary>
    /// realtimeSinceStartup only sums the deltas passed in, so it never moves between frames; Unity
    /// reads it from the real clock.
    /// </summary>
    internal static void Advance(float delta)
    {
        deltaTime = delta;
        time += delta;
        realtimeSinceStartup += delta;
    }

    internal static void Reset()
    {
        time = deltaTime = realtimeSinceStartup = 0f;
        fixedDeltaTime = 0.02f;
    }
}

public static class Screen
{
    public static int width { get; set; } = 1024;
    public static int height { get; set; } = 768;
}

public struct Touch
{
    public TouchPhase phase { get; set; }
    public Vector2 position { get; set; }
}

// Mouse buttons stay held until released; presses, keys, typed text and touches last one frame.
public static class Input
{
    static readonly HashSet<int> s_held = new HashSet<int>(), s_pressed = new HashSet<int>();
    static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
    static readonly List<Touch> s_touches = new List<Touch>();

    public static string inputString { get; set; } = "";
    public static Vector3 mousePosition { get; set; }
    public static int touchCount => s_touches.Count;
    public static Touch GetTouch(int index) => s_touches[index];
    // As on a phone, a touch is mouse button 0 too.
    public static bool GetMouseButton(int button) => s_held.Contains(button) || (button == 0 && s_touches.Count > 0);
    /// <summary>
    /// Any touch in the list makes this true, whatever its phase, so a touch counts as a fresh
    /// press in every frame it is added. Unity's simulated mouse reports a press only in the frame
    /// a touch begins.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => s_pressed.Contains(button) || (button == 0 && s_touches.Count > 0);
    public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);

    public static void PressMouseButton(int button) { s_held.Add(button); s_pressed.Add(button); }
    public static void ReleaseMouseButton(int button) => s_held.Remove(button);
    public static void PressKey(KeyCode key) => s_keys.Add(key);
    public static void AddTouch(Touch touch) => s_touches.Add(touch);

    internal static void Reset() { s_held.Clear(); EndFrame(); }

    internal static void EndFrame()
    {
        s_pressed.Clear();
        s_keys.Clear();
        s_touches.Clear();
        inputString = "";
    }
}

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;

    public static bool isPlaying { get; set; } = true;
    public static bool isEditor { get; set; }
    /// <summary>
    /// This is a fixed string, not the running engine's version as in Unity.
    /// </summary>
    public static string unityVersion => "stand-in";
    public static RuntimePlatform platform { get; set; } =
        RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
        RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

    internal static void Log(string message, LogType type)
    {
        Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
        LogCallback callback = logMessageReceived;
        // The stack trace passed to handlers is always empty, while Unity gives log handlers the
        // trace of the logging call.
        if (callback != null) callback(message, "", type);
    }
}

public static class SystemInfo
{
    public static string deviceUniqueIdentifier
    {
        get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
    }

    public static string deviceModel => Environment.MachineName;
}

public static class Debug
{
    public static void Log(object message) => Application.Log("" + message, LogType.Log);
    public static void Log(object message, Object context) => Log(message);
    public static void LogWarning(object message) => Application.Log("" + message, LogType.Warning);
    public static void LogWarning(object message, Object context) => LogWarning(message);
    public static void LogError(object message) => Application.Log("" + message, LogType.Error);
    public static void LogError(object message, Object context) => LogError(message);
}

// Gizmos draw nothing here: each call is kept in records, cleared at the start of every frame.
public static class Gizmos
{
    public class Record
    {
        public string kind;
        public Vector3 from, to;
        public Color color;
        public Matrix4x4 matrix;
    }

    public static readonly List<Record> records = new List<Record>();
    public static Color color { get; set; } = Color.white;
    public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

    static void Add(string kind, Vector3 from, Vector3 to) { records.Add(new Record { kind = kind, from = from, to = to, color = color, matrix = matrix }); }
    public static void DrawLine(Vector3 from, Vector3 to) => Add("Line", from, to);
    public static void DrawCube(Vector3 center, Vector3 size) => Add("Cube", center, size);
    public static void DrawWireCube(Vector3 center, Vector3 size) => Add("WireCube", center, size);
}

// path.txt loads as a TextAsset; path.prefab is a GameObject tree, one object a line, two
// spaces of indent a level: "Name: Component(field=value, ...) Component".
public static class Resources
{
    static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

    public static Object Load(string path) => Load(path, typeof(Object));

    public static Object Load(string path, Type systemTypeInstance)
    {
        Object asset;
        if (!s_loaded.TryGetValue(path, out asset)) asset = s_loaded[path] = Read(path);
        return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
    }

    static Object Read(string path)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path ?? "");
        if (File.Exists(file + ".txt")) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
        if (!File.Exists(file + ".prefab")) return null;
        List<GameObject> levels = new List<GameObject>();
        Engine.s_loadingAsset = true;
        try
        {
            foreach (string line in File.ReadAllLines(file + ".prefab"))
            {
                if (line.Trim().Length == 0) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] parts = line.Trim().Split(new[] { ':' }, 2);
                GameObject go = new GameObject(parts[0].Trim());
                if (depth > 0) go.transform.SetParentLocal(levels[depth - 1].transform);
                levels.RemoveRange(depth, levels.Count - depth);
                levels.Add(go);
                if (parts.Length < 2) continue;
                foreach (Match m in Regex.Matches(parts[1], @"(\w+)(?:\(([^)]*)\))?"))
                {
                    Type type = Array.Find(typeof(Resources).Assembly.GetTypes(), t => t.Name == m.Groups[1].Value && typeof(Component).IsAssignableFrom(t));
                    Component c = go.AddComponent(type);
                    foreach (string field in m.Groups[2].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] kv = field.Split(new[] { '=' }, 2);
                        FieldInfo f = type.GetField(kv[0].Trim());
                        string value = kv[1].Trim();
                        f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value) : Convert.ChangeType(value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
        }
        finally
        {
            Engine.s_loadingAsset = false;
        }
        return levels[0];
    }
}

public sealed class WaitForSeconds
{
    internal readonly float m_seconds;
    public WaitForSeconds(float seconds) => m_seconds = seconds;
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type m_type;
    public RequireComponent(Type requiredComponent) => m_type = requiredComponent;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class TooltipAttribute : Attribute
{
    public readonly string tooltip;
    public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public enum KeyCode { None = 0, Escape = 27 }
public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
public enum Space { World, Self }
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
public enum LogType { Error, Assert, Warning, Log, Exception }
