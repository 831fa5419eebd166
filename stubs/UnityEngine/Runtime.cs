// Stand-in for Unity's runtime services: Time, Input, Debug, Handheld, Camera, PlayerPrefs,
// JsonUtility, Resources and the inspector attributes. Not the real engine: plain replacements that
// EngineHost feeds (clock, input) and that keep PlayerPrefs in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; scale = 1f; }
    }

    public enum KeyCode { None, UpArrow, DownArrow, LeftArrow, RightArrow }

    /// <summary>What EngineHost sets for the coming frame; "down" and "up" last that one frame.</summary>
    public static class Input
    {
        internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static bool GetMouseButton(int b) => held[b];
        public static bool GetMouseButtonDown(int b) => down[b];
        public static bool GetMouseButtonUp(int b) => up[b];
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        public static bool anyKeyDown => keysDown.Count > 0 || down.Any(d => d);
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out float v) ? v : 0f;
        /// <summary>
        /// Unity's GetAxis smooths the value over several frames. In this stub it is the raw value,
        /// so a key press reads 1 at once.
        /// </summary>
        public static float GetAxis(string axis) => GetAxisRaw(axis);
        internal static void EndFrame() { Array.Clear(down); Array.Clear(up); keysDown.Clear(); }
        internal static void Reset() { EndFrame(); Array.Clear(held); axes.Clear(); mousePosition = Vector3.zero; acceleration = Vector3.zero; }
    }

    public static class Debug
    {
        /// <summary>Every line logged since the last reset, for the host to read.</summary>
        public static readonly List<string> lines = new List<string>();
        public static bool echo;
        private static void Write(string s) { lines.Add(s); if (echo) Console.WriteLine(s); }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e);
    }

    public static class Handheld
    {
        /// <summary>How often the device was asked to vibrate (no device here).</summary>
        public static int vibrations;
        public static void Vibrate() => vibrations++;
    }

    public class Camera : Behaviour
    {
        /// <summary>Screen points are world points in this stand-in.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }

    /// <summary>Kept in memory and written to PlayerPrefs.json in EngineHost.PrefsFolder on Save
    /// (and when the host quits), so a second start reads what the first saved.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        private static string FilePath => Path.Combine(EngineHost.PrefsFolder, "PlayerPrefs.json");
        private static void Put<T>(string key, T v) => values[key] = JsonSerializer.SerializeToElement(v);
        public static void SetInt(string key, int v) => Put(key, v);
        public static void SetFloat(string key, float v) => Put(key, v);
        public static void SetString(string key, string v) => Put(key, v ?? string.Empty);
        public static int GetInt(string key, int d = 0) => values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : d;
        public static float GetFloat(string key, float d = 0f) => values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : d;
        public static string GetString(string key, string d = "") => values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : d;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.PrefsFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }
    }

    /// <summary>Public fields of [Serializable] classes, as Unity's JsonUtility; System.Text.Json does the work.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions fieldsOnly = Options(false), pretty = Options(true);
        private static JsonSerializerOptions Options(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != JsonTypeInfoKind.Object) return;
                foreach (JsonPropertyInfo p in info.Properties.ToList())
                    if (!(p.AttributeProvider is FieldInfo f) || !f.IsPublic) info.Properties.Remove(p);
            });
            return new JsonSerializerOptions { IncludeFields = true, WriteIndented = indented, TypeInfoResolver = resolver };
        }
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, fieldsOnly);
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : fieldsOnly);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Reads the files copied beside the program under Resources/.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = new[] { ".json", ".txt", "" }.Select(ext => Path.Combine(root, path + ext)).FirstOrDefault(File.Exists);
            // Any type other than TextAsset gives null even when the file exists, where Unity
            // loads other asset kinds as well.
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }
        /// <summary>
        /// Both counts are ignored. Unity's TextAreaAttribute keeps them as minLines and maxLines.
        /// </summary>
        public TextAreaAttribute(int minLines, int maxLines) { }
    }
}
