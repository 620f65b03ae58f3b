// Stand-in of the Unity engine (not Unity): values, time, input, prefs, physics bodies and sound,
// with the members that the game's scripts call. No rendering and no physics simulation.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public override string ToString() => $"RGB({r}, {g}, {b})";
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    // the game clock: it advances by frame time × timeScale
    public static class Time
    {
        public static double time;
        public static float timeScale = 1f;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url) => System.Console.WriteLine("OpenURL " + url);
    }

    public enum TouchPhase { Began, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // the pointer, set by the host: mouse button 0, or touch 0
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool held;
        static bool wasHeld;
        static TouchPhase phase;

        /// <summary>
        /// The button number is ignored, so every button reads as the one held pointer, unlike
        /// Unity, which tracks each mouse button apart.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static int touchCount => held || phase == TouchPhase.Ended ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch { phase = phase };

        internal static void NextFrame()
        {
            phase = held ? (wasHeld ? TouchPhase.Stationary : TouchPhase.Began) : (wasHeld ? TouchPhase.Ended : TouchPhase.Stationary);
            wasHeld = held;
        }
    }

    // int keys kept in a file in the working folder
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";

        static Dictionary<string, int> Load() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Each call rewrites the file at once, unlike Unity, which keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() => File.Delete(file);
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.live.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // one world unit a screen point
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public enum ForceMode2D { Force, Impulse }

    // keeps what is added to it; nothing moves it
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>
        /// The mode is ignored and the force is added straight to velocity, unlike Unity, where
        /// mass divides both modes and Force also scales by the frame time.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) => angularVelocity += torque;
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
    }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
