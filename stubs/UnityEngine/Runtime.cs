// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Application, Random, Debug,
// SceneManager and Resources. The host (the example program) sets the input and the data folder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public enum KeyCode { None, Escape, F12 }

    /// <summary>Input as the host reports it: one finger (the mouse), the keys pressed this frame, the tilt.</summary>
    public static class Input
    {
        static bool down, pressedNow, wasDownLast;
        static Vector3 position;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        public static Vector3 acceleration;

        /// <summary>The host's finger: pressed at a screen point, or lifted (null).</summary>
        public static void SetTouch(Vector2? point)
        {
            down = point.HasValue;
            if (point.HasValue) position = point.Value;
        }
        public static void PressKey(KeyCode key) { nextKeys.Add(key); }

        internal static void BeginFrame()
        {
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
            wasDownLast = pressedNow;
            pressedNow = down;
        }

        public static Vector3 mousePosition { get { return position; } }
        public static bool GetMouseButton(int button) { return button == 0 && pressedNow; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressedNow && !wasDownLast; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !pressedNow && wasDownLast; }
        public static int touchCount { get { return pressedNow || wasDownLast ? 1 : 0; } }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static float GetAxis(string axisName) { return 0; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static int sleepTimeout;
    }

    public enum RuntimePlatform { Android }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>The data folder; the host sets it so that each run can have its own.</summary>
        public static string persistentDataPath = System.IO.Path.GetTempPath();
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate;
        public static void Quit() { Engine.quit = true; Debug.Log("Application.Quit"); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static bool isDebugBuild;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
    }

    /// <summary>Art is missing: every asset is a blank placeholder of the asked type, the same one for a path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path, Type type)
        {
            Object o;
            if (loaded.TryGetValue(type.Name + ":" + path, out o)) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            o = type == typeof(GameObject) || type == typeof(Object) ? Engine.Prefab(new GameObject(name)) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return loaded[type.Name + ":" + path] = o;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loaded at the end of this frame, as Unity does.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
    }
}
