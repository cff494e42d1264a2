// Stand-in for the Unity engine's static services: Debug, Application, Time, Screen, SystemInfo, Input,
// PlayerPrefs (a prefs.json under persistentDataPath), LayerMask, GUILayout (recorded for the host) and UI.Text.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Static engine services whose state lives in the process and in files under
    /// persistentDataPath. Key presses, button presses and text-field values come from the host and
    /// take effect at the next BeginFrame. Log output goes to EngineLoop.Write, and PlayerPrefs and
    /// the device ID persist as files.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { EngineLoop.Write(Text(message)); }

        public static void LogWarning(object message) { EngineLoop.Write("Warning: " + Text(message)); }

        public static void LogError(object message) { EngineLoop.Write("Error: " + Text(message)); }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public static class Application
    {
        static string s_PersistentDataPath;

        /// <summary>
        /// Always true here, whereas Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static bool runInBackground { get; set; }

        /// <summary>A setting; a desktop platform by default (Android turns on the Escape-key handling).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        /// <summary>
        /// Unity's value is read-only and chosen by the platform. Here it can be set, and setting
        /// it drops the cached PlayerPrefs so they reload from the new folder.
        /// </summary>
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath ?? Path.Combine(AppContext.BaseDirectory, "PersistentData"); }
            set
            {
                s_PersistentDataPath = value;
                PlayerPrefs.ResetCache();
            }
        }

        /// <summary>
        /// Only logs the URL, while Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { EngineLoop.Write("Application.OpenURL: " + url); }

        /// <summary>
        /// Only raises a flag for the host loop, whereas Unity's Quit ends the player.
        /// </summary>
        public static void Quit() { EngineLoop.QuitRequested = true; }
    }

    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrame = -1;
        internal static double s_Time;
        static float s_DeltaTime;
        static int s_FrameCount;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Fixed here, while Unity lets fixedDeltaTime and maximumDeltaTime be set.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float maximumDeltaTime { get; } = 0.33333334f;

        internal static void BeginFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            double delta = s_LastFrame < 0 ? 0.02 : now - s_LastFrame;
            s_LastFrame = now;
            s_DeltaTime = (float)Math.Min(delta, maximumDeltaTime) * timeScale;
            s_Time += s_DeltaTime;
            s_FrameCount++;
        }

        internal static void ResetState()
        {
            s_LastFrame = -1;
            s_Time = 0;
            s_DeltaTime = 0;
            s_FrameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        /// <summary>
        /// The fullscreen argument is ignored. Width and height are also plain settable properties
        /// here, unlike Unity's read-only ones.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        static string s_DeviceId;

        /// <summary>Settable; by default a GUID kept in device_id.txt under persistentDataPath.</summary>
        public static string deviceUniqueIdentifier
        {
            // Unity derives this from the device. Here, unless a value was set, every read uses
            // the GUID stored in device_id.txt and writes a new one when the file is missing or
            // empty.
            get
            {
                if (s_DeviceId != null) return s_DeviceId;
                string file = Path.Combine(Application.persistentDataPath, "device_id.txt");
                if (File.Exists(file))
                {
                    string stored = File.ReadAllText(file).Trim();
                    if (stored.Length > 0) return stored;
                }
                string id = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(file, id);
                return id;
            }
            set { s_DeviceId = value; }
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Next = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Now = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Host/test: the key reads as pressed (GetKeyDown) during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            lock (s_Next) s_Next.Add(key);
        }

        /// <summary>
        /// Only keys passed to PressKey count, and no real keyboard is read, unlike Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return s_Now.Contains(key); }

        internal static void BeginFrame()
        {
            s_Now.Clear();
            lock (s_Next)
            {
                s_Now.UnionWith(s_Next);
                s_Next.Clear();
            }
        }

        internal static void ResetState()
        {
            s_Now.Clear();
            lock (s_Next) s_Next.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        internal static void ResetCache() { s_Values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        {
                            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                            {
                                JsonElement v = p.Value.GetProperty("value");
                                switch (p.Value.GetProperty("type").GetString())
                                {
                                    case "int": s_Values[p.Name] = v.GetInt32(); break;
                                    case "float": s_Values[p.Name] = v.GetSingle(); break;
                                    default: s_Values[p.Name] = v.GetString(); break;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
                    }
                }
                return s_Values;
            }
        }

        /// <summary>
        /// Every set writes prefs.json at once, whereas Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in s_Values)
                    {
                        w.WriteStartObject(kv.Key);
                        if (kv.Value is int i) { w.WriteString("type", "int"); w.WriteNumber("value", i); }
                        else if (kv.Value is float f) { w.WriteString("type", "float"); w.WriteNumber("value", f); }
                        else { w.WriteString("type", "string"); w.WriteString("value", (string)kv.Value); }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(FilePath, ms.ToArray());
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : 0; }
        public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : ""; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers plus the names the game's scripts ask for.
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Fish" };

        int m_Mask;

        public int value { get { return m_Mask; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(s_Names, layerName);
        }
    }

    /// <summary>Immediate-mode GUI: what OnGUI draws is recorded per frame for the host.</summary>
    public static class GUILayout
    {
        static readonly List<string> s_Current = new List<string>();
        static readonly Dictionary<int, string> s_FieldValues = new Dictionary<int, string>();
        static readonly List<string> s_Presses = new List<string>();
        static int s_FieldIndex;

        /// <summary>What OnGUI drew last frame, one string per control: "Label: x", "TextField[i]: x", "Button: x".</summary>
        public static string[] LastFrame { get; private set; } = new string[0];

        /// <summary>Host: the index-th TextField (0-based, in draw order) returns this text the next time it is drawn.</summary>
        public static void SetField(int index, string text)
        {
            lock (s_FieldValues) s_FieldValues[index] = text;
        }

        /// <summary>Host: the next Button drawn with this text returns true once.</summary>
        public static void Press(string buttonText)
        {
            lock (s_Presses) s_Presses.Add(buttonText);
        }

        public static void Label(string text) { s_Current.Add("Label: " + text); }

        public static string TextField(string text)
        {
            int index = s_FieldIndex++;
            lock (s_FieldValues)
            {
                string value;
                if (s_FieldValues.TryGetValue(index, out value))
                {
                    s_FieldValues.Remove(index);
                    text = value;
                }
            }
            s_Current.Add("TextField[" + index + "]: " + text);
            return text;
        }

        /// <summary>
        /// Nothing is drawn. The control is recorded and returns true only for a matching queued
        /// Press.
        /// </summary>
        public static bool Button(string text)
        {
            s_Current.Add("Button: " + text);
            lock (s_Presses) return s_Presses.Remove(text);
        }

        public static void BeginHorizontal() { }

        public static void EndHorizontal() { }

        internal static void BeginFrame()
        {
            s_Current.Clear();
            s_FieldIndex = 0;
        }

        internal static void EndFrame() { LastFrame = s_Current.ToArray(); }

        internal static void ResetState()
        {
            s_Current.Clear();
            s_FieldIndex = 0;
            lock (s_FieldValues) s_FieldValues.Clear();
            lock (s_Presses) s_Presses.Clear();
            LastFrame = new string[0];
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Stand-in for the engine's UI Text: only the string it shows.</summary>
    public class Text : MonoBehaviour
    {
        [SerializeField] string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
