// Stand-in for Unity's engine services (Time, Application, PlayerPrefs, Input, Screen, Cursor,
// QualitySettings, Resources, Debug): not Unity. Input is a device stand-in fed by the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.Now;
        public static float timeScale { get; set; } = 1;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(string name) => Engine.LoadLevel(name);

        public static void LoadLevel(int index) => Engine.LoadLevel(index);
    }

    /// <summary>
    /// Typed and in memory; when the environment variable PLAYERPREFS names a file, read from it at
    /// first use and written back after each change, one key a line.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (!string.IsNullOrEmpty(FilePath) && File.Exists(FilePath))
                        foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(l => l.Length == 3))
                            values[line[0]] = line[1] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture) : (object)float.Parse(line[2], CultureInfo.InvariantCulture);
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        static void Save()
        {
            if (!string.IsNullOrEmpty(FilePath))
                File.WriteAllLines(FilePath, Values.Select(p => string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}", p.Key, p.Value is int ? "int" : "float", p.Value)));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public enum KeyCode { S = 115, W = 119, UpArrow = 273, DownArrow = 274 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    /// <summary>A device stand-in: the host presses keys, holds axes, swipes and tilts.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> queuedTouches = new List<Touch>();

        public static Vector3 acceleration { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        /// <summary>A key pressed and released is down for one frame, so this matches GetKey.</summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        /// <summary>Host: the key is pressed and released, seen on the next frame.</summary>
        public static void PressKey(KeyCode key) => queuedKeys.Add(key);

        /// <summary>Host: the axis reads that value until changed.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>Host: the accelerometer reads that.</summary>
        public static void SetTilt(Vector3 tilt) => acceleration = tilt;

        /// <summary>Host: one touch moves by that many pixels on the next frame.</summary>
        public static void Swipe(Vector2 delta) => queuedTouches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = delta });

        internal static void BeginFrame()
        {
            keys.UnionWith(queuedKeys);
            queuedKeys.Clear();
            touches = queuedTouches.ToArray();
            queuedTouches.Clear();
        }

        internal static void EndFrame()
        {
            keys.Clear();
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static bool lockCursor { get; set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        static int level = 3;

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Math.Clamp(index, 0, 5);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>The asset at that path under the Resources folder shipped beside the game, or null.</summary>
        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
                asset = File.Exists(file) ? Engine.MakeAsset(new GameObject(Path.GetFileName(path))) : null;
                loaded[path] = asset;
            }
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
