// Stand-in for the Unity engine's services: Time, Application (levels, URLs), PlayerPrefs held in
// memory, Input set by the host, Screen, SystemInfo, Random, Debug, Handheld and QualitySettings.
// No browser, no device: what would reach one is written to the log instead.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        static float delta;
        static int frames;

        public static float deltaTime { get { return delta; } }
        public static float time { get { return (float)now; } }
        /// <summary>
        /// Fixed at 1 with no setter in this stub, unlike Unity, where timeScale can be set to slow
        /// down, speed up or pause time.
        /// </summary>
        public static float timeScale { get { return 1f; } }
        public static int frameCount { get { return frames; } }

        internal static void Advance(float dt)
        {
            delta = dt;
            now += dt;
            frames++;
        }

        internal static void Reset()
        {
            now = 0;
            delta = 0;
            frames = 0;
        }
    }

    public static class Application
    {
        static string levelName = string.Empty;
        static int levelIndex;

        public static string loadedLevelName { get { return levelName; } }
        public static int loadedLevel { get { return levelIndex; } }

        public static void LoadLevel(string name) { Host.pendingLevel = name; }

        public static void LoadLevel(int index)
        {
            if (index >= 0 && index < Host.levels.Count) Host.pendingLevel = Host.levels[index];
            else Debug.Log("Level " + index + " couldn't be loaded: it is not in the level list.");
        }

        public static void LoadLevelAsync(string levelName) { LoadLevel(levelName); }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        /// <summary>
        /// Only logs in this stub, unlike a built Unity player, where Quit closes the application.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }

        internal static void Loaded(string name)
        {
            if (!Host.levels.Contains(name)) Host.levels.Add(name);
            levelName = name;
            levelIndex = Host.levels.IndexOf(name);
        }

        internal static void Reset()
        {
            levelName = string.Empty;
            levelIndex = 0;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static void SetInt(string key, int value) { prefs[key] = value; }

        public static string GetString(string key)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is string ? (string)v : string.Empty;
        }

        public static void SetString(string key, string value) { prefs[key] = value; }

        internal static void Reset() { prefs.Clear(); }
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began = 0, Moved = 1 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        sealed class State
        {
            internal bool held;
            internal int changedFrame = -1;
        }

        static readonly Dictionary<string, State> states = new Dictionary<string, State>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static void SetMouseButton(int button, bool down) { Set("mouse" + button, down); }
        public static void SetKey(string name, bool down) { Set("key " + name, down); }
        public static void SetButton(string name, bool down) { Set("button " + name, down); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetTouches(params Touch[] current) { touches = current ?? new Touch[0]; }

        public static bool GetMouseButton(int button) { return Get("mouse" + button).held; }
        public static bool GetMouseButtonDown(int button) { return Down("mouse" + button); }
        public static bool GetMouseButtonUp(int button) { return Up("mouse" + button); }
        public static bool GetKeyDown(string name) { return Down("key " + name); }
        public static bool GetKeyDown(KeyCode key) { return Down("key " + key.ToString().ToLowerInvariant()); }
        public static bool GetButtonDown(string buttonName) { return Down("button " + buttonName); }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        static State Get(string key)
        {
            State s;
            if (!states.TryGetValue(key, out s)) states[key] = s = new State();
            return s;
        }

        static void Set(string key, bool down)
        {
            State s = Get(key);
            if (s.held == down) return;
            s.held = down;
            s.changedFrame = Time.frameCount + 1;
        }

        static bool Down(string key) { State s = Get(key); return s.held && s.changedFrame == Time.frameCount; }
        static bool Up(string key) { State s = Get(key); return !s.held && s.changedFrame == Time.frameCount; }

        internal static void Reset()
        {
            states.Clear();
            axes.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable here and start at 1024 by 768, unlike Unity, where Screen.width and
        /// Screen.height are read-only and report the actual screen or window size.
        /// </summary>
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Settable fixed figures in this stub, unlike Unity, where SystemInfo is read-only and
        /// reports the device's hardware.
        /// </summary>
        public static int graphicsMemorySize { get; set; } = 512;
        public static int systemMemorySize { get; set; } = 2048;
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1 here and again by Reset, so every run draws the same sequence, unlike
        /// Unity, which uses a different seed each run unless one is set.
        /// </summary>
        static System.Random random = new System.Random(1);

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }

        public static float value { get { return (float)random.NextDouble(); } }

        internal static void Reset() { random = new System.Random(1); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ")");
        }
    }
}
