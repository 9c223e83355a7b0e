// Stand-in for the Unity engine's built-in components and assets: ParticleSystem, Animation,
// AudioSource, Camera, mesh and rendering types, physics markers, TextAsset and ScriptableObject.
// They keep the state the game sets and reads; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Emits nothing: only whether it plays is kept, so Clear has no particles to remove.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Clear() { }
    }

    public class AnimationState
    {
        public float normalizedTime;
        public float speed = 1;
        /// <summary>
        /// blended exists only in this stub to record Blend. Unity's AnimationState has no such
        /// member, and Unity's Blend fades the clip's weight instead.
        /// </summary>
        public bool blended;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // An unknown clip name creates a new state here, whereas Unity's indexer gives
                // null for a clip the Animation lacks.
                if (!states.TryGetValue(name, out var state))
                    states[name] = state = new AnimationState();
                return state;
            }
        }

        public void Blend(string name) { this[name].blended = true; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float pitch = 1;
        public bool isPlaying;

        /// <summary>
        /// Play marks the source as playing even with no clip. Unity does not start playback
        /// without a clip.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main { get { return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.enabled); } }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These are plain fields, so editing an array obtained from them changes the mesh at once.
        /// Unity's properties hand out copies, and changes take effect only on assignment.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        /// <summary>Bounds and normals serve only the drawing, which the stand-in does not do.</summary>
        public void RecalculateBounds() { }

        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            // When a shared mesh is set, this stub returns that same mesh, so edits reach every
            // filter that shares it. Unity duplicates the shared mesh on the first read of mesh.
            get { return sharedMesh ?? (sharedMesh = new Mesh()); }
            set { sharedMesh = value; }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component { }

    public class Rigidbody : Component { }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the object, including through a non-public constructor.
        /// Unity's CreateInstance also calls Awake and OnEnable, which this does not.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { }
}
