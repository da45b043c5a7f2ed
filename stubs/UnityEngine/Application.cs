// Stand-in for Unity's Application, PlayerPrefs, Resources, SceneManager, AsyncOperation, Input, Screen and Debug: in memory, driven through Host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Records the URL (Host.OpenedUrls).</summary>
        public static void OpenURL(string url) { Host.openedUrls.Add(url); }

        /// <summary>Records the request (Host.QuitRequested).</summary>
        public static void Quit() { Host.quitRequested = true; }

        /// <summary>
        /// This is a plain stored flag with no effect in this stub. In Unity it decides whether the
        /// player keeps running while the application is unfocused.
        /// </summary>
        public static bool runInBackground { get; set; }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        /// <summary>
        /// This does nothing in this stub, because the values live only in memory for the run.
        /// Unity writes PlayerPrefs to persistent storage.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>What Host.AddResource registered under path, or null.</summary>
        public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    /// <summary>A scene load: progress stops at 0.9 while allowSceneActivation is false.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal AsyncOperation() { }
    }

    public static class Input
    {
        private sealed class Finger
        {
            public int id;
            public Vector2 position;
            public bool began, moved, ended;
        }

        private static readonly List<Finger> _fingers = new List<Finger>();
        private static Touch[] _touches = new Touch[0];
        private static HashSet<KeyCode> _keysPressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static int touchCount { get { return _touches.Length; } }

        /// <summary>True during the frame after Host.PressKey(key).</summary>
        public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }

        internal static void Begin(int fingerId, Vector2 position)
        {
            _fingers.RemoveAll(f => f.id == fingerId);
            _fingers.Add(new Finger { id = fingerId, position = position, began = true });
        }

        internal static void Move(int fingerId, Vector2 position)
        {
            foreach (Finger f in _fingers)
                if (f.id == fingerId) { f.position = position; f.moved = true; }
        }

        internal static void End(int fingerId)
        {
            foreach (Finger f in _fingers)
                if (f.id == fingerId) f.ended = true;
        }

        internal static void Press(KeyCode key) { _keysPressed.Add(key); }

        /// <summary>Began the first frame, then Moved or Stationary; Ended for one frame, then gone.</summary>
        internal static void NextFrame()
        {
            var list = new List<Touch>();
            foreach (Finger f in _fingers.ToArray())
            {
                TouchPhase phase;
                if (f.began) phase = TouchPhase.Began;
                else if (f.ended) { phase = TouchPhase.Ended; _fingers.Remove(f); }
                else if (f.moved) phase = TouchPhase.Moved;
                else phase = TouchPhase.Stationary;
                f.began = f.moved = false;
                list.Add(new Touch { fingerId = f.id, position = f.position, phase = phase });
            }
            _touches = list.ToArray();
            _keysDown = _keysPressed;
            _keysPressed = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            _fingers.Clear();
            _touches = new Touch[0];
            _keysPressed.Clear();
            _keysDown.Clear();
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1080 by 1920 in this stub. Unity's Screen reports the size of the
        /// actual display or window.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    /// <summary>Writes to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>A scene added with Host.AddScene: at the end of the frame, or at once outside a frame.</summary>
        public static void LoadScene(string sceneName) { Runtime.LoadScene(sceneName); }

        /// <summary>Null (with an error) for an unknown scene, as Unity.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Runtime.scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { scene = sceneName };
            Runtime.loads.Add(op);
            return op;
        }

        public static Scene GetActiveScene() { return new Scene { name = Runtime.activeScene }; }
    }
}
