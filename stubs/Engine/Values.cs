// Stand-in for UnityEngine's value types and small static classes: Vector2, Vector3, Rect, Mathf,
// Random, Time, Debug, Application, SystemInfo, LayerMask, JsonUtility, GUI.
using System;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-9f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Clamp01(float v) { return v < 0 ? 0 : (v > 1 ? 1 : v); }
        public static int CeilToInt(float v) { return (int)Math.Ceiling(v); }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
    }

    public static class Time
    {
        public static float time { get { return Host.Time; } }
        public static float deltaTime { get { return Host.FrameTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Goes out exactly as Log does, with no error level, while Unity logs it as an error.
        /// </summary>
        public static void LogError(object message) { Log(message); }
    }

    public static class Application
    {
        /// <summary>Set by the host (the example or a test) to the save folder.</summary>
        public static string persistentDataPath = ".";
        public static string loadedLevelName = "";

        // The demo scenes are not part of this build: the request is recorded and printed.
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Host.Print("LoadLevel " + name);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name stands in here, unlike Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class LayerMask
    {
        static string[] s_Names;

        // The project's layers: one name a line, the line's index is the layer.
        public static int NameToLayer(string layerName)
        {
            if (s_Names == null)
                s_Names = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectSettings", "Layers.txt"));
            return Array.IndexOf(s_Names, layerName);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft also writes public properties and skips private fields marked
        /// [SerializeField], while Unity's JsonUtility writes public and [SerializeField] fields
        /// only.
        /// </summary>
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
    }

    public static class GUI
    {
        // True in the frame in which the host presses the button with this label.
        public static bool Button(Rect position, string text)
        {
            Host.s_GuiLabels.Add(text);
            return text == Host.s_strGuiClick;
        }
    }
}
