// Stand-in for Unity's static services: Time (advanced by the host a frame at a time), Input (state the
// host sets, edges lasting one frame), Application (paths the host chooses), Debug (stdout), PlayerPrefs
// (a JSON file), Screen, Cursor, SystemInfo, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => time;
        /// <summary>
        /// Counts from the first Advance and is not reset by LoadScene, whereas Unity restarts it
        /// at each scene load.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        /// <summary>
        /// Moves only when the host calls Advance, whereas Unity reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// No smoothing in this stub: it equals deltaTime, whereas Unity averages recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttonsHeld = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
        internal static string[] joysticks = new string[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static string inputString { get; internal set; } = "";
        public static bool multiTouchEnabled { get; set; }
        public static int touchCount => 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
        /// <summary>
        /// An unknown name gives KeyCode.None, so the query is false, whereas Unity throws an
        /// ArgumentException for an unknown key name.
        /// </summary>
        static KeyCode Parse(string name) => Enum.TryParse<KeyCode>(name.Replace(" ", ""), true, out var k) ? k : KeyCode.None;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis the host never set reads 0 here, whereas Unity throws for an axis that is not
        /// set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// Sign of the stored value, so 0.3 reads as 1, whereas Unity returns the unsmoothed value,
        /// fractional for a joystick.
        /// </summary>
        public static float GetAxisRaw(string axisName) => Math.Sign(GetAxis(axisName));
        /// <summary>
        /// An unknown button name is simply false here, whereas Unity throws for a button that is
        /// not set up.
        /// </summary>
        public static bool GetButton(string name) => buttonsHeld.Contains(name);
        public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
        public static bool GetButtonUp(string name) => buttonsUp.Contains(name);
        public static string[] GetJoystickNames() => joysticks;
        public static void ResetInputAxes() { axes.Clear(); held.Clear(); }

        internal static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
        internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        internal static void EndFrame() { down.Clear(); up.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); mouseScrollDelta = Vector2.zero; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public static string dataPath { get; internal set; } = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string temporaryCachePath => Path.GetTempPath();
        public static string absoluteURL { get; internal set; } = "";
        public static string version => "1.0";
        public static string productName => "FenviRenV2";
        public static string companyName => "";
        public static string identifier => "";
        public static string unityVersion => "stand-in";
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isFocused => true;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed at WindowsPlayer whatever the host's OS, whereas Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Fixed at Chinese, whereas Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.Chinese;
        /// <summary>Set by Quit(); the host stops its loop when it sees it.</summary>
        public static bool quitRequested { get; internal set; }

        public static event Action<string> deepLinkActivated;
        public static event Action lowMemory;
        public static event Action quitting;
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void RaiseDeepLink(string url) { absoluteURL = url; deepLinkActivated?.Invoke(url); }
        internal static void RaiseLowMemory() => lowMemory?.Invoke();
        internal static void RaiseLog(string msg, string stack, LogType type) => logMessageReceived?.Invoke(msg, stack, type);

        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            if (quitRequested) return;
            quitRequested = true;
            Debug.Log("Application.Quit(" + exitCode + ")");
            quitting?.Invoke();
            PlayerLoop.Quit();
        }
        /// <summary>The address that OpenURL was last given (the stand-in opens nothing).</summary>
        public static string openedURL { get; internal set; }
        public static void OpenURL(string url) { openedURL = url; Debug.Log("Application.OpenURL " + url); }
        [Obsolete] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        [Obsolete] public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        internal static void ResetEvents() { deepLinkActivated = null; lowMemory = null; quitting = null; logMessageReceived = null; quitRequested = false; absoluteURL = ""; openedURL = null; }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static ILogger unityLogger { get; } = new Logger();
        static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // Handlers always get an empty stack trace here, whereas Unity passes the caller's
            // trace.
            Application.RaiseLog(text, "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, message ?? "Assertion failed"); }
        public static void DrawLine(Vector3 a, Vector3 b, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color color = default, float duration = 0) { }
        public static void Break() { }
    }

    public interface ILogger { bool logEnabled { get; set; } }
    /// <summary>
    /// Setting logEnabled to false does not silence Debug here, whereas Unity stops logging through
    /// unityLogger.
    /// </summary>
    class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string File_ => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Data
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<string, object>();
                    if (File.Exists(File_))
                        foreach (var kv in Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(File_)))
                            data[kv.Key] = kv.Value is long l ? (int)l : kv.Value is double d ? (float)d : kv.Value;
                }
                return data;
            }
        }
        internal static void Reset() => data = null;
        /// <summary>
        /// Each setter, and each delete, writes the file at once, whereas Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Data[key] = value; Save(); }
        public static void SetInt(string key, int value) { Data[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data[key] = value; Save(); }
        public static string GetString(string key, string def = "") => Data.TryGetValue(key, out var v) && v is string s ? s : def;
        public static int GetInt(string key, int def = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : def;
        public static float GetFloat(string key, float def = 0) => Data.TryGetValue(key, out var v) && v is float f ? f : def;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { Data.Remove(key); Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(File_, Newtonsoft.Json.JsonConvert.SerializeObject(Data));
        }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        /// <summary>
        /// Fixed at 96, whereas Unity reports the display's real dpi.
        /// </summary>
        public static float dpi => 96f;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum CursorMode { Auto, ForceSoftware }
    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static Texture2D current { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => current = texture;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Machine name plus a suffix, not the hash-like string Unity returns.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName.ToLowerInvariant() + "-stand-in";
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "PC";
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
        /// <summary>
        /// Memory the .NET GC may use, in MB, which can differ from the installed RAM that Unity
        /// reports.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string processorType => Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? "cpu";
        public static int processorCount => Environment.ProcessorCount;
        public static string graphicsDeviceName => "none";
    }

    public static class QualitySettings
    {
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
        static int level;
        public static int vSyncCount { get; set; }
        public static string[] names => new[] { "Low", "Medium", "High" };
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int min = 3, int max = 3) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute(int lines = 3) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type[] Types;
        public RequireComponent(Type a) { Types = new[] { a }; }
        public RequireComponent(Type a, Type b) { Types = new[] { a, b }; }
        public RequireComponent(Type a, Type b, Type c) { Types = new[] { a, b, c }; }
    }
}

namespace AOT
{
    /// <summary>Stand-in for Unity's AOT marker on methods that native code calls back.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}

namespace UnityEngine
{
    /// <summary>Stand-in for GUIUtility: the clipboard is kept in memory.</summary>
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class ColorUtility
    {
        static readonly System.Collections.Generic.Dictionary<string, Color> named = new System.Collections.Generic.Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase)
        {
            { "red", Color.red }, { "green", Color.green }, { "blue", Color.blue }, { "white", Color.white }, { "black", Color.black },
            { "yellow", Color.yellow }, { "cyan", Color.cyan }, { "magenta", Color.magenta }, { "gray", Color.gray }, { "grey", Color.gray },
        };

        /// <summary>Reads "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name, as Unity does.</summary>
        public static bool TryParseHtmlString(string html, out Color color)
        {
            color = Color.black;
            if (string.IsNullOrEmpty(html)) return false;
            // Only the ten names in the table are read, so names Unity accepts, such as "orange"
            // or "purple", give false here.
            if (html[0] != '#') return named.TryGetValue(html, out color);
            var hex = html.Substring(1);
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out var v)) return false;
            if (hex.Length == 6) v = (v << 8) | 0xFF;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }
    }
}
