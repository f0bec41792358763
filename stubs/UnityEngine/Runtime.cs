// Stand-in for the Unity engine's runtime services: Time, Input, Application, Screen, Debug,
// PlayerPrefs (kept in a file), SceneManager, Resources, Caching, SystemInfo, TextEditor,
// UnityEngine.Network.player, QualitySettings and the immediate-mode GUI (which draws nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => Engine.time;
        public static float deltaTime => Engine.deltaTime;
        public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
        public static float realtimeSinceStartup => Engine.unscaledTime;
        public static int frameCount => Engine.frameCount;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Home,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Keys and mouse buttons that the host presses; a press lasts one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> holding = new HashSet<KeyCode>();

        /// <summary>Host: the key is down during the next frame, up the frame after.</summary>
        public static void Press(KeyCode key) { queued.Add(key); }
        /// <summary>Host: the key stays down from the next frame until Release.</summary>
        public static void Hold(KeyCode key) { queued.Add(key); holding.Add(key); }
        public static void Release(KeyCode key) { holding.Remove(key); }
        public static Vector3 mousePosition { get; set; }

        internal static void NextFrame()
        {
            up.Clear(); up.UnionWith(held.Where(k => !holding.Contains(k) && !queued.Contains(k)));
            down.Clear(); down.UnionWith(queued.Where(k => !held.Contains(k)));
            held.ExceptWith(up);
            held.UnionWith(queued);
            queued.Clear();
        }
        internal static void Clear() { queued.Clear(); held.Clear(); down.Clear(); up.Clear(); holding.Clear(); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// No touches ever in this stub; Unity reports the touches on the device.
        /// </summary>
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
    }

    public static class Application
    {
        static string Folder(string name)
        {
            var path = Path.Combine(Directory.GetCurrentDirectory(), name);
            Directory.CreateDirectory(path);
            return path;
        }
        public static string dataPath => Folder("Data");
        public static string streamingAssetsPath => Folder(Path.Combine("Data", "StreamingAssets"));
        public static string persistentDataPath => Folder("Persistent");
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName => Engine.SceneName;

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
        public static AsyncOperation LoadLevelAsync(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
        public static void Quit() => Engine.Quit();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, where Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always "PC" here; Unity gives the device's model name.
        /// </summary>
        public static string deviceModel => "PC";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Debug
    {
        static string Text(object m) => m?.ToString() ?? "Null";
        public static void Log(object message) => Engine.LogSink("Log", Text(message));
        /// <summary>
        /// The context is dropped; Unity uses it to select that object in the Console.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.LogSink("Warning", Text(message));
        public static void LogError(object message) { Engine.Errors.Add(Text(message)); Engine.LogSink("Error", Text(message)); }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        /// <summary>
        /// Only logs a warning; Unity pauses the Editor.
        /// </summary>
        public static void Break() => Engine.LogSink("Warning", "Debug.Break");
    }

    /// <summary>PlayerPrefs kept in a file under the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (var line in System.IO.File.ReadAllLines(File))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            System.IO.File.WriteAllLines(File, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
        /// <summary>Forgets the values read so far (the file may have changed).</summary>
        public static void Reload() => values = null;

        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResources(path, null)[0];
        public static Object Load(string path, Type type) => Engine.LoadResources(path, type)[0];
        public static T Load<T>(string path) where T : Object => Engine.LoadResources(path, typeof(T))[0] as T;
        public static T[] LoadAll<T>(string path) where T : Object => Engine.LoadResources(path, typeof(T)).OfType<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type) => Object.FindObjectsOfType(type);
        /// <summary>
        /// Finished at once with nothing unloaded; Unity frees unused assets over time.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var a = new AsyncOperation(); a.Finish(); return a; }
        /// <summary>
        /// Does nothing here; Unity frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }

    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; }
        /// <summary>
        /// Clears only WWW's in-memory download cache; Unity deletes the cached bundles on disk.
        /// </summary>
        public static bool CleanCache() { WWW.cache.Clear(); return true; }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class TextEditor
    {
        /// <summary>The process-wide clipboard the stand-in keeps.</summary>
        public static string clipboard = "";
        public GUIContent content = new GUIContent("");
        public void OnFocus() { }
        /// <summary>
        /// Copies to a static string, not to the system clipboard as Unity does.
        /// </summary>
        public void Copy() => clipboard = content.text;
    }

    public struct NetworkPlayer
    {
        public string ipAddress
        {
            get
            {
                foreach (var a in Dns.GetHostAddresses(Dns.GetHostName()))
                    if (a.AddressFamily == AddressFamily.InterNetwork) return a.ToString();
                return "127.0.0.1";
            }
        }
    }

    public static class Network
    {
        public static NetworkPlayer player => new NetworkPlayer();
    }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
    public class GUISkin { public GUIStyle label = new GUIStyle(); }

    /// <summary>Immediate-mode GUI: OnGUI is not called, nothing is drawn.</summary>
    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        public static void Label(Rect r, string text) { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Never reports a click; in Unity it returns true on the frame the button is clicked.
        /// </summary>
        public static bool Button(string text, params object[] options) => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Loads a scene of the host's table at the end of the frame; a scene not in the table logs Unity's error.</summary>
        public static void LoadScene(string name)
        {
            if (!Engine.HasScene(name)) { Engine.LoadScene(name); return; }
            Engine.RequestScene(name);
        }
        public static void LoadScene(int index) => LoadScene(Engine.SceneAt(index));
        public static AsyncOperation LoadSceneAsync(string name)
        {
            if (!Engine.HasScene(name)) { Engine.LoadScene(name); return null; }
            var a = new AsyncOperation { scene = name };
            Engine.pendingAsync = a;
            return a;
        }
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(Engine.SceneAt(index));
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName, buildIndex = Engine.SceneIndex(Engine.SceneName) };
    }
}
