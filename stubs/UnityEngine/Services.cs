// Stand-in for the Unity engine (UnityEngine): logging, application and device facts, PlayerPrefs,
// Resources and input. The host sets what a device would report (EngineHost.Configure...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace); }
        /// <summary>
        /// Draws nothing, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }

        static void Write(object message, LogType type, string stackTrace = null)
        {
            string text = message == null ? "Null" : message is float f ? f.ToString(CultureInfo.InvariantCulture) : message.ToString();
            if (EngineHost.EchoLog) Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
            Application.Raise(text, stackTrace ?? StackTraceUtility.ExtractStackTrace(), type);
        }
    }

    public static class StackTraceUtility
    {
        /// <summary>
        /// The script's managed frames in Unity's form: "Class:Method() (at file:line)", innermost first, up to
        /// where the engine (or the host, or the runtime) called into the script.
        /// </summary>
        public static string ExtractStackTrace()
        {
            var sb = new StringBuilder();
            foreach (var frame in new System.Diagnostics.StackTrace(1, true).GetFrames())
            {
                var m = frame.GetMethod();
                bool script = m != null && m.DeclaringType != null && m.DeclaringType.Namespace != "UnityEngine" && frame.GetFileName() != null;
                if (!script && sb.Length > 0) break;
                if (!script) continue;
                sb.Append(m.DeclaringType.FullName).Append(':').Append(m.Name).Append("() (at ").Append(frame.GetFileName()).Append(':').Append(frame.GetFileLineNumber()).Append(')');
                sb.Append('\n');
            }
            return sb.ToString();
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string version { get; internal set; } = "1.0.0";
        public static string identifier { get; internal set; } = "com.example.game";
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

        /// <summary>Crashes the process, as Unity does.</summary>
        public static void ForceCrash(int mode) { Environment.FailFast("Application.ForceCrash(" + mode + ")"); }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            systemLanguage = SystemLanguage.English;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                using var md5 = System.Security.Cryptography.MD5.Create();
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// A fixed string the host can set, not the model of the device that runs the code as in
        /// Unity.
        /// </summary>
        public static string deviceModel { get; internal set; } = "Generic Android";
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes the host can set, where Unity reports the real screen or window.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class PlayerPrefs
    {
        internal static string folder;
        static Dictionary<string, JsonElement> data = new Dictionary<string, JsonElement>();

        static string FilePath { get { return folder == null ? null : Path.Combine(folder, "playerprefs.json"); } }

        internal static void Open(string prefsFolder)
        {
            folder = prefsFolder;
            data = new Dictionary<string, JsonElement>();
            if (FilePath != null && File.Exists(FilePath))
                data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
        }

        internal static void Reset() { folder = null; data = new Dictionary<string, JsonElement>(); }

        static void Set(string key, object value) { data[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static void DeleteKey(string key) { data.Remove(key); }
        public static void DeleteAll() { data.Clear(); }

        /// <summary>
        /// The file is written only here and only after Open has set a folder, while Unity also
        /// writes preferences to disk by itself when the application quits.
        /// </summary>
        public static void Save()
        {
            if (FilePath == null) return;
            Directory.CreateDirectory(folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static string folder;
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".xml", ".txt", ".bytes", ".csv", ".json" };

        internal static void RegisterPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }

        internal static void Reset() { prefabs.Clear(); loaded.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab))
                return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object cached) && cached != null) return cached;
            if (folder == null) return null;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(folder, path + ext);
                if (!File.Exists(file)) continue;
                Object asset = null;
                Type script = ext == ".json" ? JsonFields.ScriptType(file, type) : null;
                if (script != null)
                {
                    var so = ScriptableObject.CreateInstance(script);
                    JsonFields.Populate(so, JsonDocument.Parse(File.ReadAllText(file)).RootElement);
                    asset = so;
                }
                else if (type.IsAssignableFrom(typeof(TextAsset)))
                    asset = new TextAsset(File.ReadAllText(file));
                if (asset == null) continue;
                asset.name = Path.GetFileName(path);
                loaded[key] = asset;
                return asset;
            }
            return null;
        }

        /// <summary>
        /// Completes at once, frees nothing and keeps the loaded cache, whereas Unity unloads
        /// unreferenced assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    /// <summary>Fills a ScriptableObject's serialized fields from its JSON asset file.</summary>
    internal static class JsonFields
    {
        /// <summary>
        /// The ScriptableObject class of a JSON asset: the type asked for, or the class its "m_Script"
        /// field names (as a Unity asset file names its script) when loaded without a type.
        /// </summary>
        internal static Type ScriptType(string file, Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return type;
            if (!JsonDocument.Parse(File.ReadAllText(file)).RootElement.TryGetProperty("m_Script", out JsonElement name)) return null;
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name.GetString()))
                .FirstOrDefault(t => t != null && type.IsAssignableFrom(t) && typeof(ScriptableObject).IsAssignableFrom(t));
        }

        internal static void Populate(object target, JsonElement json)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                var f = target.GetType().GetField(p.Name, EngineHost.AnyInstance);
                if (f != null) f.SetValue(target, Convert(p.Value, f.FieldType));
            }
        }

        static object Convert(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.GetString();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t.IsPrimitive) return System.Convert.ChangeType(v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False ? (object)v.GetBoolean() : v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(v.GetString(), t);
            if (t.IsArray)
            {
                var items = v.EnumerateArray().ToList();
                Array a = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Convert(items[i], t.GetElementType()), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0]));
                return list;
            }
            object o = Activator.CreateInstance(t);
            Populate(o, v);
            return o;
        }
    }

    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 is ever set, through SetMouse, so any other button reads false here,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        internal static bool mouseHeld { get { return buttonsHeld.Contains(0); } }

        internal static void PressKey(KeyCode key) { keysDown.Add(key); }
        internal static void SetTouches(Touch[] t) { touchList = t; }

        internal static void SetMouse(Vector3 position, bool held)
        {
            mousePosition = position;
            if (held && !buttonsHeld.Contains(0)) buttonsDown.Add(0);
            if (held) buttonsHeld.Add(0); else buttonsHeld.Remove(0);
        }

        internal static void EndFrame() { keysDown.Clear(); buttonsDown.Clear(); }

        internal static void Reset() { EndFrame(); buttonsHeld.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero; }
    }
}
