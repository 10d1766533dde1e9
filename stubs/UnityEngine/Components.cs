// Stand-in for Unity's rendering, animation, effect, sound and 2D physics components: they keep
// their state and draw or play nothing; the camera does viewport maths and Physics2D finds circle
// colliders at a point.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            Engine.AllObjects().Where(go => go.activeInHierarchy && go.tag == "MainCamera")
                  .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>An orthographic view: pixel (0,0) is the bottom left of the screen.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.position + new Vector3((position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (position.y / Screen.height - 0.5f) * 2 * orthographicSize, position.z);

        /// <summary>An orthographic view: (0,0) is the bottom left and (1,1) the top right.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(0.5f + d.x / (2 * orthographicSize * aspect), 0.5f + d.y / (2 * orthographicSize), d.z);
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Keeps its parameters; it is initialized once rebound.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the state last asked for with Play.</summary>
        public string playing { get; private set; }
        public void Play(string stateName) => playing = stateName;
        public bool isInitialized { get; private set; }
        public void Rebind() => isInitialized = true;

        readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;

        /// <summary>A trigger is kept set; nothing plays the transition that would reset it.</summary>
        public void SetTrigger(string name) => parameters[name] = 1;
    }

    /// <summary>Keeps its particles as they were last set; nothing emits or moves them.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle { public Vector3 position { get; set; } }
        public struct MainModule { public int maxParticles { get; set; } }

        Particle[] particles = new Particle[0];

        public float startLifetime { get; set; } = 5f;
        public float startRotation { get; set; }
        public int particleCount => particles.Length;

        /// <summary>Adds particles where the system stands.</summary>
        public void Emit(int count) =>
            particles = particles.Concat(Enumerable.Repeat(new Particle { position = transform.position }, count)).ToArray();
        public MainModule main { get; set; } = new MainModule { maxParticles = 1000 };

        public int GetParticles(Particle[] buffer)
        {
            int count = System.Math.Min(buffer.Length, particles.Length);
            System.Array.Copy(particles, buffer, count);
            return count;
        }

        public void SetParticles(Particle[] buffer, int size) => particles = buffer.Take(size).ToArray();
    }

    /// <summary>Keeps the colours set on it.</summary>
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        readonly System.Collections.Generic.Dictionary<int, Color> colors = new System.Collections.Generic.Dictionary<int, Color>();
        public void SetColor(int nameID, Color color) => colors[nameID] = color;
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out Color color) ? color : Color.clear;
    }
}

namespace UnityEngine
{
    /// <summary>A circle for the 2D physics queries.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public float radius { get; set; } = 0.5f;

        public bool OverlapPoint(Vector2 point) =>
            Vector2.Distance(point, (Vector2)(transform.position + (Vector3)offset)) <= radius * transform.lossyScale.x;
    }

    public class CircleCollider2D : Collider2D { }

    public static class Physics2D
    {
        /// <summary>The first active collider that holds the point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point) =>
            Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled && c.OverlapPoint(point));
    }

    /// <summary>Keeps what it is told to play; no sound comes out.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip shot, float volumeScale = 1f) { }
    }
}
