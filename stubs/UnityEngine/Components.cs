// Stand-in for Unity's rendering, animation and effect components: they keep their state and draw
// nothing.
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

        /// <summary>An orthographic view: (0,0) is the bottom left and (1,1) the top right.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(0.5f + d.x / (2 * orthographicSize * aspect), 0.5f + d.y / (2 * orthographicSize), d.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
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
        readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
        public float speed { get; set; } = 1f;
        public bool isInitialized { get; private set; }
        public void Rebind() => isInitialized = true;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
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
        readonly System.Collections.Generic.Dictionary<int, Color> colors = new System.Collections.Generic.Dictionary<int, Color>();
        public void SetColor(int nameID, Color color) => colors[nameID] = color;
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out Color color) ? color : Color.clear;
    }
}

namespace UnityEngine
{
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
