// Stand-in for Unity's Input, Cursor, Screen, Application, PlayerPrefs and Debug. The host sets
// the input state; PlayerPrefs are kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Vector3 pointer;
        /// <summary>A locked cursor sits at the screen's centre.</summary>
        public static Vector3 mousePosition
        {
            get => Cursor.lockState == CursorLockMode.Locked ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : pointer;
            set => pointer = value;
        }
        public static Vector2 mouseScrollDelta { get; set; }
        public static string inputString { get; set; } = "";
        static string nextInputString = "";

        // ---- set by the host ----
        public static void Press(KeyCode k) => held.Add(k);
        public static void Release(KeyCode k) => held.Remove(k);
        public static void SetAxis(string name, float v) { if (v == 0) axes.Remove(name); else axes[name] = v; }
        public static void Type(string text) => nextInputString += text;
        internal static void Reset() { held.Clear(); previous.Clear(); axes.Clear(); mouseScrollDelta = Vector2.zero; inputString = nextInputString = ""; }
        internal static void BeginFrame() { inputString = nextInputString; nextInputString = ""; }
        internal static void EndFrame() { previous.Clear(); previous.UnionWith(held); mouseScrollDelta = Vector2.zero; }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => held.Contains(k) && !previous.Contains(k);
        public static bool GetKeyUp(KeyCode k) => !held.Contains(k) && previous.Contains(k);
        public static bool GetKey(string k) => GetKey(Parse(k));
        public static bool GetKeyDown(string k) => GetKeyDown(Parse(k));
        public static bool GetKeyUp(string k) => GetKeyUp(Parse(k));
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => held.Any(k => !previous.Contains(k));

        static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>
        { { "Jump", KeyCode.Space }, { "Submit", KeyCode.Return }, { "Cancel", KeyCode.Escape }, { "Fire1", KeyCode.Mouse0 }, { "Fire2", KeyCode.Mouse1 }, { "Fire3", KeyCode.Mouse2 } };
        /// <summary>
        /// Unity throws an ArgumentException for a button its input settings do not define; here an
        /// unknown name gives false, and only the six names in this table are known.
        /// </summary>
        public static bool GetButton(string b) => buttons.TryGetValue(b, out var k) && GetKey(k);
        public static bool GetButtonDown(string b) => buttons.TryGetValue(b, out var k) && GetKeyDown(k);
        public static bool GetButtonUp(string b) => buttons.TryGetValue(b, out var k) && GetKeyUp(k);

        /// <summary>An axis the host set, else the keys Unity's default input settings map to it.</summary>
        public static float GetAxis(string name)
        {
            if (axes.TryGetValue(name, out var v)) return v;
            // Keys give exactly -1, 0 or 1 at once here, where Unity's GetAxis eases toward these
            // values by the axis sensitivity and gravity.
            if (name == "Horizontal") return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
            if (name == "Vertical") return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
            if (name == "Mouse ScrollWheel") return mouseScrollDelta.y / 10f;
            // An unknown axis name gives 0 here, where Unity throws an ArgumentException.
            return 0;
        }
        /// <summary>
        /// Same value as GetAxis here; in Unity only GetAxisRaw skips smoothing.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);

        public static KeyCode Parse(string k)
        {
            var names = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
            {
                { "space", KeyCode.Space }, { "return", KeyCode.Return }, { "enter", KeyCode.Return }, { "escape", KeyCode.Escape },
                { "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift }, { "left ctrl", KeyCode.LeftControl },
                { "right ctrl", KeyCode.RightControl }, { "tab", KeyCode.Tab }, { "backspace", KeyCode.Backspace },
                { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
            };
            if (names.TryGetValue(k, out var code)) return code;
            if (k.Length == 1 && char.IsDigit(k[0])) return KeyCode.Alpha0 + (k[0] - '0');
            return (KeyCode)Enum.Parse(typeof(KeyCode), k, true);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only and report the real window; here they are
        /// fixed defaults the host may overwrite.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; } = true;
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>Where PlayerPrefs live; the host keeps its default, tests set their own folder.</summary>
        public static string persistentDataPath
        {
            get => dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp");
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        public static bool quitRequested { get; set; }
        public static readonly List<string> openedURLs = new List<string>();
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Here Quit only sets quitRequested and prints; nothing stops running.
        /// </summary>
        public static void Quit() { quitRequested = true; Engine.Print("[app] quit"); }
        public static void OpenURL(string url) { openedURLs.Add(url); Engine.Print("[url] " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (var line in System.IO.File.ReadAllLines(File))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                return values;
            }
        }
        internal static void Reload() => values = null;
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
        }
        /// <summary>
        /// Every set rewrites the whole file at once, where Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, string v) { Values[key] = v; Save(); }
        public static void SetInt(string key, int v) => Set(key, v.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float v) => Set(key, v.ToString("R", CultureInfo.InvariantCulture));
        /// <summary>
        /// Newlines become spaces here, since each pair takes one line of the file; Unity keeps the
        /// string as given.
        /// </summary>
        public static void SetString(string key, string v) => Set(key, v.Replace("\n", " "));
        public static int GetInt(string key, int d = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out var i) ? i : d;
        public static float GetFloat(string key, float d = 0) => Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out var f) ? f : d;
        public static string GetString(string key, string d = "") => Values.TryGetValue(key, out var v) ? v : d;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Debug
    {
        public static void Log(object m) => Engine.Print("[log] " + m);
        /// <summary>
        /// Warnings and errors print with the same prefix as Log here, unlike Unity, which tags
        /// each with its log type.
        /// </summary>
        public static void LogWarning(object m) => Engine.Print("[log] " + m);
        public static void LogError(object m) => Engine.Print("[log] " + m);
        public static void LogException(Exception e) => Engine.Report(e);
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
    }
}
