// Stand-in for the Unity engine (not Unity's code): scenes, Application, Debug, PlayerPrefs (kept in
// a file), Screen, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public string name { get; internal set; }
        /// <summary>
        /// Returns every live root, DontDestroyOnLoad ones included, unlike Unity, which keeps
        /// those in a scene of their own.
        /// </summary>
        public GameObject[] GetRootGameObjects() => SceneManager.AllRoots().ToArray();
    }

    public static class SceneManager
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene { name = "" };
        static string pending;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>Stand-in hook: raised while the old scene's objects still stand, before a load replaces them.</summary>
        public static event Action<Scene> sceneUnloading;

        /// <summary>The start registers how each scene is built, since there are no scene files.</summary>
        public static void Register(string name, Action build) => builders[name] = build;
        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static List<GameObject> AllRoots() => roots.Where(r => !r.destroyed).ToList();
        internal static void ResetScenes() { roots.Clear(); pending = null; active = new Scene { name = "" }; }
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        /// <summary>
        /// The mode argument is ignored: an Additive load here replaces the scene like a Single
        /// one, unlike Unity, which keeps the scenes already loaded; the load only runs when
        /// ApplyPendingLoad is called.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            pending = name;
        }
        public static void LoadScene(int index) => LoadScene(builders.Keys.ElementAt(index));

        /// <summary>Loads the scene now: the old scene's objects go (but DontDestroyOnLoad ones), the new one is built.</summary>
        public static void LoadNow(string name)
        {
            if (active.name != "") sceneUnloading?.Invoke(active);
            foreach (var root in AllRoots().Where(r => !r.dontDestroy)) root.DestroyNow();
            active = new Scene { name = name };
            builders[name]();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
        internal static void ApplyPendingLoad()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            LoadNow(name);
        }
    }
}

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        static string root = AppContext.BaseDirectory;
        /// <summary>Where the Assets folder copied beside the build is; a setting may point elsewhere.</summary>
        public static string dataPath => Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(root, "Assets").Replace('\\', '/');
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH") ?? Path.Combine(Path.GetTempPath(), "game-persistent");
                Directory.CreateDirectory(p);
                return p.Replace('\\', '/');
            }
        }
        public static bool isEditor => Environment.GetEnvironmentVariable("GAME_EDITOR") == "1";
        public static bool isPlaying => true;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string identifier { get; set; } = "com.game.client";
        public static string productName { get; set; } = "Game";
        /// <summary>Every URL opened, in order (the stand-in has no browser).</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("[OpenURL] " + url); }
        public static event Action<string, string, LogType> logMessageReceived;
        internal static void Log(string msg, string trace, LogType type) => logMessageReceived?.Invoke(msg, trace, type);
        public static bool QuitRequested { get; private set; }
        /// <summary>
        /// Only sets QuitRequested, where Unity closes the player.
        /// </summary>
        public static void Quit() { QuitRequested = true; Debug.Log("[Application.Quit]"); }
    }

    public class UnityException : Exception { public UnityException() { } public UnityException(string m) : base(m) { } }
    public static class QualitySettings { public static int antiAliasing { get; set; } }
    public static class ScreenCapture
    {
        /// <summary>Nothing renders on the stand-in: the screen is the frame of the camera playing
        /// last, stretched over the screen (blank when no camera plays).</summary>
        public static Texture2D CaptureScreenshotAsTexture()
        {
            var shot = new Texture2D(Screen.width, Screen.height);
            var cam = WebCamTexture.Playing;
            if (cam == null || !cam.isPlaying) return shot;
            var frame = cam.Image;
            for (int y = 0; y < shot.height; y++)
                for (int x = 0; x < shot.width; x++)
                    shot.pixels[y * shot.width + x] = frame.pixels[(y * frame.height / shot.height) * frame.width + x * frame.width / shot.width];
            return shot;
        }
    }
    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn here: Box shows nothing and Button never reports a click, unlike
        /// Unity's GUI, which draws and returns true on a click.
        /// </summary>
        public static void Box(Rect r, string text) { }
        public static bool Button(Rect r, string text) => false;
        public static bool Toggle(Rect r, bool v, string text) => v;
    }
    public static class Debug
    {
        /// <summary>Where log lines go; the player prints them, tests may collect them.</summary>
        public static Action<LogType, string> Sink = (t, m) => Console.WriteLine((t == LogType.Log ? "" : "[" + t + "] ") + m);
        static void Write(LogType t, object m)
        {
            var s = m?.ToString() ?? "Null";
            Sink?.Invoke(t, s);
            Application.Log(s, "", t);
        }
        public static void Log(object m) => Write(LogType.Log, m);
        public static void Log(object m, Object context) => Write(LogType.Log, m);
        public static void LogWarning(object m) => Write(LogType.Warning, m);
        public static void LogWarning(object m, Object context) => Write(LogType.Warning, m);
        public static void LogError(object m) => Write(LogType.Error, m);
        public static void LogError(object m, Object context) => Write(LogType.Error, m);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void LogException(Exception e, Object context) => Write(LogType.Exception, e);
        public static void LogFormat(string f, params object[] a) => Write(LogType.Log, string.Format(f, a));
        public static void LogFormat(Object c, string f, params object[] a) => Write(LogType.Log, string.Format(f, a));
        public static void LogWarningFormat(string f, params object[] a) => Write(LogType.Warning, string.Format(f, a));
        public static void LogWarningFormat(Object c, string f, params object[] a) => Write(LogType.Warning, string.Format(f, a));
        public static void LogErrorFormat(string f, params object[] a) => Write(LogType.Error, string.Format(f, a));
        public static void LogErrorFormat(Object c, string f, params object[] a) => Write(LogType.Error, string.Format(f, a));
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
    }

    /// <summary>Kept in a JSON file under the persistent data path (or GAME_PREFS_FILE).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> store;
        static string FilePath => Environment.GetEnvironmentVariable("GAME_PREFS_FILE") ?? Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, JsonElement> Store
        {
            get
            {
                if (store == null)
                {
                    store = new Dictionary<string, JsonElement>();
                    if (File.Exists(FilePath))
                        store = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? store;
                }
                return store;
            }
        }
        /// <summary>
        /// Every set writes the whole file at once, where Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object v) { Store[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Store)); }
        /// <summary>Forgets the cached values so the file is read again (a new start of the app).</summary>
        public static void Reload() { store = null; }
        public static bool HasKey(string key) => Store.ContainsKey(key);
        public static void DeleteKey(string key) { Store.Remove(key); Save(); }
        public static void SetString(string key, string v) => Set(key, v);
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetFloat(string key, float v) => Set(key, v);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string def) => Store.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int def) => Store.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var i) ? i : def;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float def) => Store.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : def;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class SystemInfo
    {
        public static string deviceName => "stand-in";
    }
}
