// Stand-in for the Unity components, assets and services that the game calls (renderers, physics,
// animation, particles, audio, PlayerPrefs, Screen, Debug): plain replacements, not the engine.
// Nothing is drawn or heard; a component keeps what it was given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    public static class Screen
    {
        /// <summary>The device's safe area; the host sets it for the device it stands for.</summary>
        public static Rect safeArea { get; set; } = new Rect(0, 48, 1080, 2244);
    }

    /// <summary>
    /// Saved integers, kept for the run of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;

        public Material material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; private set; } = new Vector3[0];
        public Vector3[] normals { get; private set; } = new Vector3[0];
        public Vector2[] uv { get; private set; } = new Vector2[0];
        public int[] triangles { get; private set; } = new int[0];

        public void MarkDynamic()
        {
        }

        public void Clear()
        {
            vertices = normals = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        public void SetVertices(List<Vector3> values) => vertices = values.ToArray();

        public void SetNormals(List<Vector3> values) => normals = values.ToArray();

        public void SetTriangles(List<int> values, int submesh) => triangles = values.ToArray();

        public void SetUVs(int channel, List<Vector2> values) => uv = values.ToArray();
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
        }
    }

    /// <summary>
    /// Keeps its parameters; a trigger with a clip set by the host plays it for its length and
    /// then sends the clip's end event by name, as an animation event does.
    /// </summary>
    public class Animator : MonoBehaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string playingEvent;
        private float timeLeft;

        public float speed = 1;
        public Dictionary<string, (float length, string endEvent)> clips = new Dictionary<string, (float, string)>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        public void SetTrigger(string name)
        {
            if (clips.TryGetValue(name, out var clip))
            {
                (timeLeft, playingEvent) = clip;
            }
        }

        private void Update()
        {
            if (playingEvent == null)
            {
                return;
            }
            timeLeft -= Time.deltaTime * speed;
            if (timeLeft <= 0)
            {
                var endEvent = playingEvent;
                playingEvent = null;
                gameObject.SendMessage(endEvent);
            }
        }
    }

    /// <summary>
    /// Alive until its duration has passed since it was enabled.
    /// </summary>
    public class ParticleSystem : MonoBehaviour
    {
        private float enabledAt;

        public float duration = 1;

        private void OnEnable() => enabledAt = Time.time;

        public bool IsAlive(bool withChildren) => Time.time - enabledAt < duration;
    }

    /// <summary>
    /// Keeps every clip it was asked to play.
    /// </summary>
    public class AudioSource : Component
    {
        public List<AudioClip> played { get; } = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }

        public string menuName { get; set; }
    }
}
