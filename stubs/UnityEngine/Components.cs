// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the scripts use.
// No rendering and no physics: cameras map screen to world, sounds play for their clip's length,
// the animator walks a state graph the host builds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public int cullingMask = -1;
        private float? fixedAspect;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public float aspect { get => fixedAspect ?? (float)pixelWidth / pixelHeight; set => fixedAspect = value; }
        /// <summary>
        /// This is always the full screen here; Unity gives the pixel size of the camera's viewport
        /// rect.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>
        /// The orthographic mapping is used even when orthographic is false, where Unity projects
        /// through the perspective frustum. The same holds for WorldToScreenPoint.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var h = orthographicSize * 2;
            var c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * h * aspect, c.y + (p.y / pixelHeight - 0.5f) * h, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var h = orthographicSize * 2;
            var c = transform.position;
            return new Vector3(((p.x - c.x) / (h * aspect) + 0.5f) * pixelWidth, ((p.y - c.y) / h + 0.5f) * pixelHeight, p.z - c.z);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays its clip for the clip's length (in scaled time), or until stopped when looping.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        private bool playing;
        private float delay, position;

        /// <summary>The clips played with PlayOneShot, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying => playing || delay > 0;
        public float time { get => position; set => position = value; }

        public void Play() { playing = clip != null; delay = 0; }
        public void PlayDelayed(float seconds) { playing = false; position = 0; delay = Math.Max(seconds, 1e-6f); }
        public void Stop() { playing = false; delay = 0; position = 0; }
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
        /// <summary>
        /// volumeScale is ignored and the clip is only recorded here; Unity plays it over the
        /// source's own clip, scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add(clip);

        internal override void EngineUpdate()
        {
            if (delay > 0 && (delay -= Time.deltaTime) <= 0) { delay = 0; Play(); return; }
            if (!playing) return;
            position += Time.deltaTime;
            if (position < clip.length) return;
            if (loop) position %= Math.Max(clip.length, 1e-6f); else Stop();
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0) / pixelsPerUnit);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
    }

    public class Renderer : Component
    {
        /// <summary>The size before scaling; a sprite renderer takes its sprite's.</summary>
        protected virtual Vector3 LocalSize => Vector3.one;
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(LocalSize, transform.lossyScale));
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        protected override Vector3 LocalSize => sprite != null ? sprite.bounds.size : Vector3.zero;
    }

    public sealed class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;
        public Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.Scale(size, transform.lossyScale));
    }

    public sealed class BoxCollider2D : Collider2D { }

    /// <summary>Keeps a velocity that forces change and moves the body by it; no gravity, no collisions.</summary>
    public sealed class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public void AddForce(Vector2 force) => velocity += force / mass * 0.02f;
        internal override void EngineUpdate() => transform.position += (Vector3)(velocity * Time.deltaTime);
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public sealed class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            var slope = (v1 - v0) / (t1 - t0);
            return new AnimationCurve(new Keyframe(t0, v0, slope, slope), new Keyframe(t1, v1, slope, slope));
        }

        /// <summary>Hermite interpolation between the keys; constant outside them.</summary>
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (var i = 1; i < keys.Length; i++)
            {
                if (t > keys[i].time) continue;
                Keyframe a = keys[i - 1], b = keys[i];
                float d = b.time - a.time, s = (t - a.time) / d, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * d * a.outTangent
                    + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * d * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class Gizmos
    {
        public struct Shape
        {
            public string kind;
            public Vector3 from, to;
            public Color color;
        }

        internal static readonly List<Shape> drawn = new List<Shape>();
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add(new Shape { kind = "Line", from = from, to = to, color = color });
        public static void DrawRay(Vector3 from, Vector3 direction) => drawn.Add(new Shape { kind = "Ray", from = from, to = from + direction, color = color });
        /// <summary>
        /// Shapes are only recorded in drawn here; for a wire cube, to holds the size rather than
        /// an end point.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) => drawn.Add(new Shape { kind = "WireCube", from = center, to = size, color = color });
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string stateName) => stateName == name;
        /// <summary>
        /// string.GetHashCode is used here, so the value differs from Unity's, which equals
        /// Animator.StringToHash of the state name.
        /// </summary>
        public int shortNameHash => name?.GetHashCode() ?? 0;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// Parameters (bools and triggers) and a state graph the host builds with AddState and AddTransition:
    /// a set trigger takes a transition out of the current state (or from any state) in the next update,
    /// running the state behaviours' OnStateExit and OnStateEnter.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        private sealed class State { public string name; public StateMachineBehaviour[] behaviours; }
        private sealed class Transition { public string from, trigger, to; }

        private readonly List<State> states = new List<State>();
        private readonly List<Transition> transitions = new List<Transition>();
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private State current;

        public string currentStateName => current?.name;

        public void AddState(string name, params StateMachineBehaviour[] behaviours) =>
            states.Add(new State { name = name, behaviours = behaviours });

        /// <summary>A transition on a trigger; from null means from any state.</summary>
        public void AddTransition(string from, string trigger, string to) =>
            transitions.Add(new Transition { from = from, trigger = trigger, to = to });

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => triggers.Contains(name) || parameters.TryGetValue(name, out var v) && v;
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => states.SelectMany(s => s.behaviours).OfType<T>().ToArray();

        /// <summary>
        /// The state is entered at once here, and its behaviours' OnStateEnter runs inside this
        /// call; Unity switches states at the animator's next update.
        /// </summary>
        public void Play(string stateName)
        {
            var state = states.FirstOrDefault(s => s.name == stateName);
            if (state != null) Enter(state);
        }

        internal override void EngineUpdate()
        {
            if (states.Count == 0) return;
            if (current == null) { Enter(states[0]); return; }
            var next = transitions.FirstOrDefault(t => triggers.Contains(t.trigger) && (t.from == current.name || t.from == null && t.to != current.name));
            if (next == null) return;
            triggers.Remove(next.trigger);
            Enter(states.First(s => s.name == next.to));
        }

        private void Enter(State state)
        {
            if (current != null)
                foreach (var b in current.behaviours) b.OnStateExit(this, new AnimatorStateInfo { name = current.name }, 0);
            current = state;
            foreach (var b in state.behaviours) b.OnStateEnter(this, new AnimatorStateInfo { name = state.name }, 0);
        }
    }

    /// <summary>A device stand-in for the Java bridge: a GL that reports its maximum texture size, and int buffers.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static int MaxTextureSize = 4096;
        protected readonly string className;
        private readonly int[] buffer;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (className == "java.nio.IntBuffer" && args.Length > 0) buffer = new int[(int)args[0]];
        }

        public T Call<T>(string methodName, params object[] args) =>
            buffer != null && methodName == "get" ? (T)(object)buffer[(int)args[0]] : throw Unknown(methodName);

        internal void Put(int value) => buffer[0] = value;
        protected Exception Unknown(string member) => new InvalidOperationException($"{className}.{member} is not on this device");
        /// <summary>
        /// Nothing is released here; Unity frees the Java object's reference when it is disposed.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private const int GL_MAX_TEXTURE_SIZE = 0x0D33;
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) =>
            className == "android.opengl.GLES20" && fieldName == "GL_MAX_TEXTURE_SIZE" ? (T)(object)GL_MAX_TEXTURE_SIZE : throw Unknown(fieldName);

        public T CallStatic<T>(string methodName, params object[] args) =>
            className == "java.nio.IntBuffer" && methodName == "allocate" ? (T)(object)new AndroidJavaObject(className, args) : throw Unknown(methodName);

        public void CallStatic(string methodName, params object[] args)
        {
            if (className != "android.opengl.GLES20" || methodName != "glGetIntegerv") throw Unknown(methodName);
            if ((int)args[0] == GL_MAX_TEXTURE_SIZE) ((AndroidJavaObject)args[1]).Put(MaxTextureSize);
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// This class is empty here, so none of Unity's assertion methods, such as IsTrue or AreEqual,
    /// exist.
    /// </summary>
    public static class Assert { }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }
}
