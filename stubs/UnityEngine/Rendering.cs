// Stand-in for Unity's renderers, art, animation, sound and particles: no drawing or playing, each
// holds what is set on it. Missing art is a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object
    {
        /// <summary>A blank placeholder in place of missing art.</summary>
        public static Sprite Blank(string name) { return new Sprite { name = name }; }
    }

    public class Material : Object
    {
        [SerializeField] private Dictionary<string, float> floats = new Dictionary<string, float>();
        [SerializeField] private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        [SerializeField] private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color = Color.white;

        public Material() { }
        public Material(Material source)
        {
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public void SetFloat(string property, float value) { floats[property] = value; }
        public void SetColor(string property, Color value) { color = value; }
        public void SetVector(string property, Vector4 value) { vectors[property] = value; }
        public Vector4 GetVector(string property) { return vectors.TryGetValue(property, out var v) ? v : Vector4.zero; }
        public void SetTexture(string property, Texture value) { textures[property] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>The material asset, which renderers may share.</summary>
        public Material sharedMaterial;
        private Material ownMaterial;
        /// <summary>As in Unity: the renderer's own copy of its shared material (a default one when none
        /// is set), made on first access.</summary>
        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material()); }
            set { ownMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] values) { positions = (Vector3[])values.Clone(); }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Holds its controller and the triggers set on it; plays nothing.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public readonly List<string> Triggers = new List<string>();
        public void SetTrigger(string name) { Triggers.Add(name); }
        public void Rebind() { Triggers.Clear(); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Holds its clip and whether it plays; makes no sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }

    /// <summary>Holds its settings and whether it plays; draws nothing.</summary>
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }

        public MinMaxGradient startColor;
        public bool emitting = true;
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule { system = this }; } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Canvas : Behaviour
    {
    }
}
