// Stand-in for the Unity engine: time, logging, application, prefs, screen, input, audio and
// inspector attributes. Members marked "host side" are how a host plays the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        private static float _fixedPending; // scaled time not yet played by fixed steps

        internal static void Advance(float dt)
        {
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            _fixedPending += deltaTime;
        }

        /// <summary>Runs the step once per fixedDeltaTime of the scaled time pending, with deltaTime
        /// reading fixedDeltaTime meanwhile, as during the engine's FixedUpdate.</summary>
        internal static void FixedSteps(Action step)
        {
            var frameDeltaTime = deltaTime;
            while (fixedDeltaTime > 0 && _fixedPending >= fixedDeltaTime - 1e-6f)
            {
                _fixedPending -= fixedDeltaTime;
                deltaTime = fixedDeltaTime;
                step();
            }
            deltaTime = frameDeltaTime;
        }

        internal static void LevelLoaded()
        {
            timeSinceLevelLoad = 0;
        }

        internal static void ResetForHost()
        {
            deltaTime = time = unscaledTime = timeSinceLevelLoad = _fixedPending = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static readonly List<string> OpenedUrls = new List<string>(); // host side

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }

        internal static void ResetForHost()
        {
            targetFrameRate = -1;
            OpenedUrls.Clear();
        }
    }

    /// <summary>Ints and strings by key; Save writes them to FilePath when the host names one.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> _ints = new Dictionary<string, int>();
        private static Dictionary<string, string> _strings = new Dictionary<string, string>();
        private static string _filePath;

        private class Stored
        {
            public Dictionary<string, int> Ints { get; set; }
            public Dictionary<string, string> Strings { get; set; }
        }

        /// <summary>Host side: names the file Save writes, and loads what it holds.</summary>
        public static string FilePath // host side
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                if (value == null || !File.Exists(value)) return;
                var stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(value));
                _ints = stored.Ints;
                _strings = stored.Strings;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return _ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            _strings.Remove(key);
            _ints[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return _strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            _ints.Remove(key);
            _strings[key] = value;
        }

        public static void DeleteAll()
        {
            _ints.Clear();
            _strings.Clear();
        }

        public static void Save()
        {
            if (_filePath == null) return;
            File.WriteAllText(_filePath, JsonSerializer.Serialize(new Stored {Ints = _ints, Strings = _strings}));
        }

        internal static void ResetForHost()
        {
            _filePath = null;
            DeleteAll();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } // host side setter
        public static int height { get; set; } // host side setter

        static Screen()
        {
            ResetForHost();
        }

        internal static void ResetForHost()
        {
            width = 1080;
            height = 1920;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Touch[] _touches = new Touch[0];
        private static readonly HashSet<string> KeysDown = new HashSet<string>();

        /// <summary>Host side: the touches the next frames read, until set again.</summary>
        public static void SetTouches(params Touch[] touches) // host side
        {
            _touches = touches;
        }

        /// <summary>Host side: one touch at a screen point in the given phase.</summary>
        public static void SetTouch(Vector2 position, TouchPhase phase, Vector2 delta = default(Vector2)) // host side
        {
            SetTouches(new Touch {position = position, phase = phase, deltaPosition = delta});
        }

        /// <summary>Host side: the key goes down in the next frame, for that frame only.</summary>
        public static void PressKey(string name) // host side
        {
            KeysDown.Add(name);
        }

        internal static void EndFrame()
        {
            KeysDown.Clear();
        }

        public static int touchCount
        {
            get { return _touches.Length; }
        }

        public static Touch[] touches
        {
            get { return _touches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        // The device is a touch screen: it has no mouse, so no mouse button is ever pressed; a key goes
        // down only when the host presses it.
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static bool GetKeyDown(string name)
        {
            return KeysDown.Contains(name);
        }

        public static float GetAxis(string axisName)
        {
            return 0;
        }

        internal static void ResetForHost()
        {
            _touches = new Touch[0];
            KeysDown.Clear();
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public int PlayCount; // host side: how many times Play was asked

        public bool isPlaying { get; private set; }

        public void Play()
        {
            PlayCount++;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Resources
    {
        /// <summary>Every live component of the type, on active and inactive objects.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return EngineLoop.AllComponents().OfType<T>().ToArray();
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute()
        {
        }

        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
    }
}
