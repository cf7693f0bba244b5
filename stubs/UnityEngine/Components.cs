// Stand-in for Unity's built-in components: sound, text, pictures, renderers, particles, cameras,
// legacy Animation and Animator (every clip and state a blank one second long), colliders, bodies
// and ray casts. What a person would see or hear is printed through Engine.Print.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports a length of one second, while Unity gives the real length of the
        /// clip's audio.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float panLevel = 1f;
        [NonSerialized] double playedAt = double.NegativeInfinity;
        [NonSerialized] bool playing;

        static string Name(AudioClip c) { return c == null ? "null" : c.name; }

        public bool isPlaying { get { return playing && (loop || Engine.time < playedAt + (clip == null ? 0 : clip.length)); } }

        public void Play()
        {
            playing = true;
            playedAt = Engine.time;
            Engine.Print("play: " + Name(clip));
        }

        public void Stop()
        {
            if (isPlaying) Engine.Print("stop: " + Name(clip));
            playing = false;
        }

        public void PlayOneShot(AudioClip oneShot) { Engine.Print("sound: " + Name(oneShot)); }
    }

    public class TextMesh : Component
    {
        string shown;
        public string text
        {
            get { return shown; }
            set
            {
                shown = value;
                Engine.Print("text: " + name + ": " + (value ?? "").Replace("\n", "\\n"));
            }
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with the asked-for name, while Unity gives null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;
        public int renderQueue = 2000;
        internal Material() { }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
    }

    public class Renderer : Behaviour
    {
        [NonSerialized] Material own;
        public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
        /// <summary>
        /// Gives an array of just the one shared material, while Unity gives every material on the
        /// renderer.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        Sprite shown;
        public Sprite sprite
        {
            get { return shown; }
            set
            {
                shown = value;
                Engine.Print("sprite: " + name + ": " + (value == null ? "null" : value.name));
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Camera : Behaviour { }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        internal double start;
        public string name { get; internal set; }
        /// <summary>
        /// Every state lasts one second, while Unity gives the length of the state's clip.
        /// </summary>
        public float length { get { return 1f; } }
        public float normalizedTime { get { return (float)Math.Max(0, Engine.time - start) / length; } }
    }

    public class Animation : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        [NonSerialized] readonly List<AnimationState> states = new List<AnimationState>();

        AnimationState Queue(string animation, double start)
        {
            var state = new AnimationState { name = animation, start = start };
            states.Add(state);
            return state;
        }

        /// <summary>
        /// Returns true even for a name with no clip, while Unity returns false when there is no
        /// such animation.
        /// </summary>
        public bool Play(string animation)
        {
            Stop();
            Queue(animation, Engine.time);
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }

        public AnimationState CrossFadeQueued(string animation)
        {
            double end = states.Count == 0 ? Engine.time : states.Max(s => s.start + s.length);
            return Queue(animation, Math.Max(Engine.time, end));
        }

        public void Stop() { states.Clear(); }

        public bool IsPlaying(string animation)
        {
            return states.Any(s => s.name == animation && s.start <= Engine.time && Engine.time < s.start + s.length);
        }

        public AnimationClip GetClip(string animation)
        {
            if (!clips.ContainsKey(animation)) clips[animation] = new AnimationClip { name = animation };
            return clips[animation];
        }

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Fixed at one second, while Unity gives the length of the current state.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] double played, since = Engine.time;
        [NonSerialized] float rate = 1f;

        void Fold()
        {
            played += (Engine.time - since) * rate;
            since = Engine.time;
        }

        public float speed { get { return rate; } set { Fold(); rate = value; } }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }

        /// <summary>
        /// The state hash and the layer are ignored: only the playing time is reset to
        /// normalizedTime, while Unity also switches to the named state.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            Fold();
            played = normalizedTime;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { Play(0, layer, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Fold();
            return new AnimatorStateInfo { normalizedTime = (float)played };
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>The sum of the forces added (the stand-in's own: there is no simulation).</summary>
        public Vector3 addedForce;
        /// <summary>
        /// The mode is ignored and nothing moves: the force is only added to addedForce.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { addedForce += force; }
    }

    public class CharacterJoint : Component
    {
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        // Boxes are taken as world-aligned; a ray that starts inside a box does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = distance;
            foreach (BoxCollider box in Engine.Components().OfType<BoxCollider>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList())
            {
                Vector3 c = box.transform.TransformPoint(box.center);
                Vector3 s = Vector3.Scale(box.size, box.transform.lossyScale) / 2f;
                float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, v = { d.x, d.y, d.z }, h = { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) };
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(v[i]) < 1e-9f)
                    {
                        if (Math.Abs(o[i]) > h[i]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (-h[i] - o[i]) / v[i], t2 = (h[i] - o[i]) / v[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > 0 && near <= far && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = box };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
