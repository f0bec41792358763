// Stand-in for the Unity engine's art, sound and animation: blank assets and components that
// draw and play nothing but keep what the scripts set and read (clips, volume, isPlaying,
// colours, textures and their offsets, animator parameters and states, camera settings).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A blank clip lasts one second.</summary>
        public float length => 1f;
    }

    public class AudioSource : Behaviour
    {
        float startedAt = float.NegativeInfinity;
        bool playing;
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute;
        /// <summary>
        /// Setting time is ignored here, while Unity seeks the playback position.
        /// </summary>
        public float time { get => isPlaying ? Time.time - startedAt : 0; set { } }
        public bool isPlaying => playing && (loop || (clip != null && Time.time - startedAt < clip.length));
        public void Play() { playing = clip != null; startedAt = Time.time; }
        public void Stop() => playing = false;
        /// <summary>
        /// Plays nothing here, unlike Unity, which plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
    }

    public class Texture : Object
    {
        public int width => 1;
        public int height => 1;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null here: any name gives a new shader, while Unity gives null for a shader it
        /// can't find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        public Texture mainTexture;
        public Color color = Color.white;
        public void SetTextureOffset(string prop, Vector2 offset) => offsets[prop] = offset;
        public void SetFloat(string prop, float value) => floats[prop] = value;
        public void SetInt(string prop, int value) => floats[prop] = value;
        /// <summary>
        /// Only _MainTex is kept here, while Unity keeps a texture for any property.
        /// </summary>
        public void SetTexture(string prop, Texture texture) { if (prop == "_MainTex") mainTexture = texture; }
    }

    public class Sprite : Object
    {
        public Rect rect => new Rect(0, 0, 1, 1);
    }

    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled { get; set; } = true;
        /// <summary>A blank renderer has two blank materials (the scripts index slot 1).</summary>
        public Material[] materials { get => mats ??= new[] { new Material { name = name }, new Material { name = name } }; set => mats = value; }
        /// <summary>
        /// The getters hand back the renderer's own array, so writing an element changes the
        /// renderer, and materials and sharedMaterials are one array; Unity returns copies, and its
        /// materials differ from its sharedMaterials.
        /// </summary>
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public Material material { get => materials[0]; set => materials[0] = value; }
    }
    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer, IShown
    {
        public Sprite sprite;
        public Color color = Color.white;
        string IShown.Shown => "sprite=" + (sprite == null ? "none" : sprite.name);
    }

    public class ParticleSystem : Component
    {
        public float startRotation;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) => System.Array.IndexOf(names, name);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float nearClipPlane = 0.3f, farClipPlane = 1000;
        public float aspect => (float)Screen.width / Screen.height;
        public float orthographicSize = 5;
        public bool orthographic;
        public int cullingMask = -1;
        public float fieldOfView = 60;
        /// <summary>Screen and world are the same space: the stand-in draws nothing.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 ViewportToWorldPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
    }

    public class AnimatorStateInfo
    {
        internal string state;
        internal float startedAt;
        public bool IsName(string name) => state == name;
    }

    /// <summary>Keeps its parameters and the state last played; it animates nothing.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly AnimatorStateInfo info = new AnimatorStateInfo { state = "" };
        public float speed = 1;
        /// <summary>
        /// A trigger stays true here until ResetTrigger, while Unity clears it when a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void Play(string state) => Play(state, -1, 0);
        public void Play(string state, int layer) => Play(state, layer, 0);
        public void Play(string state, int layer, float normalizedTime) { info.state = state; info.startedAt = Time.time; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => info;
        public void Update(float deltaTime) { }
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    /// <summary>Legacy animation: keeps the clip it plays.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public bool isPlaying => playing != null;
        /// <summary>
        /// Always true here, and isPlaying stays true until Stop, while Unity returns false for an
        /// unknown clip and stops a clip that doesn't loop at its end.
        /// </summary>
        public bool Play(string name) { playing = name; return true; }
        public void Stop() => playing = null;
    }
}
