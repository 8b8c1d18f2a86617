// Stand-in for the Unity engine's value types and services (vectors, colours, Random, Debug,
// PlayerPrefs, Resources, audio, Animator, 2D colliders). Our own small code, written from what the
// game calls. PlayerPrefs live in memory; a file can be named to keep them between runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color green => new Color(0, 1, 0);
        public static Color red => new Color(1, 0, 0);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Lerp(float a, float b, float t) => a + (b - a) * t;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// max is never returned here, since NextDouble stays below 1; Unity's float Range can
        /// return max as well.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        /// <summary>When set, Load reads and Save writes the prefs there, one "key=value" a line.</summary>
        public static string file;

        /// <summary>
        /// A value stored by SetString is parsed here, so GetInt throws on text that is not a
        /// number; Unity keeps each key's type apart and gives the default instead.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) { prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) { prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
        public static IEnumerable<string> Lines() => prefs.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value);

        public static void Load()
        {
            prefs.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] kv = line.Split('=', 2);
                if (kv.Length == 2) prefs[kv[0]] = kv[1];
            }
        }

        /// <summary>
        /// Nothing persists unless file is set; Unity's Save always writes the prefs to disk.
        /// </summary>
        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, Lines());
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/NAME.csv beside the program as a TextAsset; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".csv");
            // Only TextAsset loads, and only from a .csv file; any other type gives null, unlike
            // Unity, which also loads sprites and audio clips.
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public void Play() { Console.WriteLine("♪ " + clip?.name); }
        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("♪ " + oneShot?.name); }
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

// Namespaces the scripts name in a using but take nothing from; a namespace needs a type to exist.
namespace UnityEngine.SceneManagement { internal static class Empty { } }
namespace Split_Unicode { internal static class Empty { } }
