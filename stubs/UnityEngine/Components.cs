// Stand-in for the Unity engine: components that only hold what the scripts set and read back.
// Nothing is lit, drawn, emitted or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }

    public class Camera : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying;

        public void Play() { isPlaying = clip != null; }
    }

    /// <summary>Colours by property name; color is "_Color". Each renderer has its own copy, as in Unity.</summary>
    public class Material
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color value) { colors[name] = value; }
        internal Material Copy() => new Material { colors = new Dictionary<string, Color>(colors) };
    }

    public class Renderer : Component
    {
        Material ownMaterial;

        public bool enabled = true;
        public Material material => ownMaterial ??= new Material();
        public Material[] materials => new[] { material };
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        /// <summary>Seconds of one cycle, read through main.duration.</summary>
        public float duration = 1f;
        bool emitting = true;
        float rate = 10f;

        public MainModule main => new MainModule { system = this };
        public EmissionModule emission => new EmissionModule { system = this };

        public void Play() { }
        public void Emit(int count) { }

        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration => system.duration;
        }

        /// <summary>Writes through to its particle system, as Unity's modules do.</summary>
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
            public float rateOverTime { get => system.rate; set => system.rate = value; }
        }
    }

    /// <summary>Plays states whose clips send their events, (state, time, method), to this GameObject. The state of the first event added is the entry state.</summary>
    public class Animator : Behaviour
    {
        readonly List<(string state, float time, string method)> events = new List<(string, float, string)>();
        string state;
        float stateTime;

        public void AddEvent(string state, float time, string method) => events.Add((state, time, method));

        public void SetTrigger(string name)
        {
            state = name;
            stateTime = -0.0001f;
        }

        void Start()
        {
            if (state == null && events.Count > 0) SetTrigger(events[0].state);
        }

        void Update()
        {
            float previous = stateTime;
            string playing = state;
            stateTime += Time.deltaTime;
            foreach (var e in events.Where(e => e.state == playing && e.time > previous && e.time <= stateTime).ToArray())
            {
                if (state != playing) break;
                gameObject.SendMessage(e.method);
            }
        }
    }
}
