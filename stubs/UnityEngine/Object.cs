// Stand-in for the Unity engine (UnityEngine): the object model. Objects, game objects and components,
// Instantiate and Destroy, Find, and the messages (Awake, Start, Update, OnDestroy, ...) found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName;

        public string name { get => this is Component c ? c.gameObject.name : objectName; set { if (this is Component c) c.gameObject.name = value; else objectName = value; } }

        public override string ToString() => $"{name} ({GetType().Name})";

        // A destroyed object tests false and equals null.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a ? !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        /// <summary>
        /// A non-root object marks its whole root here, while Unity applies DontDestroyOnLoad only
        /// to root objects and just warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
        public static Object Instantiate(Object original) => Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Clone(original, null, c => { c.transform.position = position; c.transform.rotation = rotation; });

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.FindAll(type).ToArray();
            var array = Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return (Object[])array;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keepOnLoad, isAsset, awakened;
        private bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = Engine.CreatingAssets;
            AddComponentInternal(typeof(Transform));
            Engine.Register(this);
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent when the active state changes here, unlike Unity.
        /// Turning an object on only wakes what has not yet had Awake.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.WakeUp(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = AddComponentInternal(type);
            Engine.WakeUp(this);
            return component;
        }

        internal Component AddComponentInternal(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { r.m_Type0, r.m_Type1 })
                    if (required != null && GetComponent(required) == null) AddComponentInternal(required);
            if (type == typeof(RectTransform) && components.Count > 0 && !(components[0] is RectTransform))
            {
                var rect = new RectTransform();
                rect.CopyFrom(transform);
                rect.gameObject = this;
                components[0] = rect;
                return rect;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => c).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.SelfAndDescendants()
                .Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// With no receiver this does nothing, while Unity's SendMessage by default logs an error
        /// when no method takes the message.
        /// </summary>
        public void SendMessage(string methodName, object value = null) =>
            components.OfType<MonoBehaviour>().ToList().ForEach(c => Engine.Call(c, methodName, value));

        /// <summary>
        /// Names match only as a whole here. Unity reads a '/' in the name as a path through the
        /// hierarchy; this stub does not.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives null in this stub, here and in FindGameObjectsWithTag,
        /// unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] private GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.tag == t;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);

        /// <summary>The engine's own per-frame work for built-in components.</summary>
        internal virtual void EngineUpdate() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitFor;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awakened, started;

        /// <summary>
        /// The coroutine starts even on an inactive object here, while Unity refuses to start it
        /// and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        /// <summary>
        /// An unknown method name is ignored silently when its time comes, while Unity logs an
        /// error that the method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this);

        public static void print(object message) => Debug.Log(message);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
