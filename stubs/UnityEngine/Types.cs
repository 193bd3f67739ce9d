// Stands in for the engine's scripting API (UnityEngine): values, time, input, bodies, sprites and sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts 0.02 s here; Unity's deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { S, Space }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// The held value comes back at once here; Unity smooths keyboard axes toward it.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        // The stand-in's keyboard: a key pressed for this frame, an axis held at a value.
        public static void Press(KeyCode key) => pressed.Add(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(int.MaxValue) / (double)(int.MaxValue - 1));
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct LayerMask
    {
        // The project's layers, as its settings name them; the scene setup fills them in.
        public static string[] names = { "Default" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }

    public class WaitForEndOfFrame { }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Static)
                velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class SpriteRenderer : Behaviour
    {
        Material _material;
        public Material material => _material ??= new Material();
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out var v) ? v : 0;
    }

    public class RenderTexture : Object { }

    public static class Graphics
    {
        // Nothing is drawn here.
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    // There is no sound device or renderer: Play only marks the source or system as playing.
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing sets isPlaying back to false here; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
