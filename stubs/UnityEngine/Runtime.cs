// Stand-in for the game engine (not the engine itself): time, scene loading, logging, saved
// preferences, input, 2D overlap queries and resources, kept as state the host steps and sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        internal static float scale = 1;

        /// <summary>
        /// The frame's scaled time in Update, the fixed step of 0.02 in FixedUpdate.
        /// </summary>
        public static float deltaTime
        {
            get { return frameDelta; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Unscaled stepped time, not the wall clock.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)Engine.realTime; }
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        public static int loadedLevel
        {
            get { return Engine.sceneIndex; }
        }

        public static string loadedLevelName
        {
            get { return Engine.sceneIndex < 0 ? "" : Engine.scenes[Engine.sceneIndex].Key; }
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.pendingScene = index;
        }

        public static void LoadLevel(string name)
        {
            Engine.pendingScene = Engine.scenes.FindIndex(s => s.Key == name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in memory and written through to the host's file, if it set one.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        internal static string file;

        internal static void Load(string path)
        {
            values.Clear();
            file = path;
            if (path != null && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('\t');
                    values[parts[0]] = parts[1];
                }
            }
        }

        private static void Save(string key, string value)
        {
            values[key] = value;
            // Every set rewrites the whole file here, while Unity keeps changes in memory until
            // Save is called or the application quits.
            if (file != null)
            {
                List<string> lines = new List<string>();
                foreach (KeyValuePair<string, string> pair in values)
                {
                    lines.Add(pair.Key + "\t" + pair.Value);
                }
                File.WriteAllLines(file, lines);
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int number;
            return values.TryGetValue(key, out value) && int.TryParse(value, out number) ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Save(key, value.ToString());
        }

        public static string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Save(key, value);
        }
    }

    /// <summary>
    /// Only these keys exist here, and their numbers differ from Unity's, where KeyCode.S is 115.
    /// </summary>
    public enum KeyCode
    {
        None,
        S,
        W,
        UpArrow,
        LeftArrow,
        RightArrow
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
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Keys and fingers as the host holds them; phases are worked out at the start of each frame.
    /// </summary>
    public static class Input
    {
        internal class Finger
        {
            public int id;
            public Vector2 position;
            public Vector2 lastPosition;
            public bool isNew = true;
            public bool lifted;
        }

        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly List<Finger> fingers = new List<Finger>();
        internal static Touch[] touches = new Touch[0];

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        internal static void BeginFrame()
        {
            touches = fingers.ConvertAll(f => new Touch
            {
                fingerId = f.id,
                position = f.position,
                phase = f.isNew ? TouchPhase.Began : f.lifted ? TouchPhase.Ended : f.position != f.lastPosition ? TouchPhase.Moved : TouchPhase.Stationary
            }).ToArray();
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            fingers.RemoveAll(f => f.lifted && !f.isNew);
            foreach (Finger f in fingers)
            {
                f.isNew = false;
                f.lastPosition = f.position;
            }
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Enabled colliders of active scene objects whose shape meets the circle.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider2D collider && collider.enabled && go.activeInHierarchy && collider.Overlaps(point, radius))
                    {
                        hits.Add(collider);
                    }
                }
            }
            return hits.ToArray();
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// What the host registered under that path, or null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (!assets.TryGetValue(path, out asset))
            {
                return null;
            }
            return asset as T ?? (asset as GameObject)?.GetComponent<T>();
        }
    }
}
