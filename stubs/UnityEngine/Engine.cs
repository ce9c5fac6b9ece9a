// Stand-in for the Unity engine (UnityEngine): the frame loop and the host's side of the engine.
// The host (the example or a test) builds scenes and prefabs, sets input and runs frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private sealed class Invocation { public MonoBehaviour owner; public string method; public float next, repeat; }
        private sealed class Scope : IDisposable { public Action onDispose; public void Dispose() => onDispose(); }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int deferWake, creatingAssets, frame;
        private static int? pendingScene;

        /// <summary>Everything the engine has logged since the last Reset.</summary>
        public static readonly List<string> Logs = new List<string>();

        internal static bool CreatingAssets => creatingAssets > 0;
        internal static IEnumerable<GameObject> Objects => objects.Where(o => o).ToList();

        /// <summary>Drops every object, scene, resource, timer and input state: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (var o in objects) { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); pendingDestroys.Clear(); coroutines.Clear(); invocations.Clear();
            scenes.Clear(); resources.Clear(); Logs.Clear();
            pendingScene = null; deferWake = creatingAssets = frame = 0;
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            Screen.width = 1920; Screen.height = 1080;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>Objects created inside the scope are assets (prefabs): not in the scene, no messages.</summary>
        public static IDisposable CreateAssets()
        {
            creatingAssets++;
            return new Scope { onDispose = () => creatingAssets-- };
        }

        /// <summary>Objects created inside the scope wake (Awake) when it ends, as a loaded scene's do.</summary>
        public static IDisposable BuildScene()
        {
            var first = objects.Count;
            deferWake++;
            return new Scope { onDispose = () => { deferWake--; objects.Skip(first).ToList().ForEach(WakeUp); } };
        }

        public static void RegisterScene(int index, Action build) => scenes[index] = build;
        public static void AddResource(string path, Object asset) => resources[path] = asset;
        internal static void RequestScene(int index) => pendingScene = index;

        public static void RunFrames(int count, float deltaTime = 1 / 60f)
        {
            for (var i = 0; i < count; i++) RunFrame(deltaTime);
        }

        /// <summary>Runs the frames that fill the given seconds of unscaled time.</summary>
        public static void RunSeconds(float seconds, float deltaTime = 1 / 60f) =>
            RunFrames((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);

        /// <summary>One frame: time advances, Start and Update, invocations, coroutines, then destroys and a scene load.</summary>
        public static void RunFrame(float deltaTime = 1 / 60f)
        {
            frame++;
            Time.Advance(deltaTime);
            Input.NextFrame();
            foreach (var b in LiveBehaviours().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            // Each frame here sends only Start, Update and OnGUI, plus OnDrawGizmos when the host
            // asks. Unity also sends FixedUpdate, LateUpdate, OnEnable, OnDisable and other
            // messages.
            foreach (var b in LiveBehaviours())
            {
                // One woken during this frame's Start calls (e.g. instantiated there) starts before its first Update.
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
                if (b.isActiveAndEnabled) Call(b, "Update");
            }
            foreach (var c in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList())
                if (c && (!(c is Behaviour b) || b.enabled)) c.EngineUpdate();
            foreach (var i in invocations.ToList())
            {
                if (!i.owner) { invocations.Remove(i); continue; }
                if (Time.time < i.next) continue;
                if (i.repeat < 0) invocations.Remove(i); else i.next += Math.Max(i.repeat, 1e-4f);
                Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToList()) Resume(c);
            // OnGUI is sent once per frame here, while Unity sends it several times a frame, once
            // for each GUI event such as layout and repaint.
            foreach (var b in LiveBehaviours()) if (b.isActiveAndEnabled) Call(b, "OnGUI");
            EndOfFrame();
        }

        private static List<MonoBehaviour> LiveBehaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>()
                .Where(b => b && b.awakened && b.enabled).ToList();

        private static void EndOfFrame()
        {
            foreach (var p in pendingDestroys.ToList().Where(p => p.time <= Time.time))
            {
                pendingDestroys.Remove(p);
                if (p.obj) DestroyNow(p.obj);
            }
            if (pendingScene is int index)
            {
                pendingScene = null;
                foreach (var o in objects.ToList().Where(o => o && o.transform.parent == null && !o.keepOnLoad)) DestroyNow(o);
                Time.timeSinceLevelLoad = 0;
                if (scenes.TryGetValue(index, out var build))
                {
                    using (BuildScene()) build();
                    SceneManagement.SceneManager.Loaded(index);
                }
                else Debug.LogError($"Scene {index} couldn't be loaded because it has not been added to the build settings");
            }
        }

        /// <summary>Runs OnDrawGizmos on the active behaviours and returns what they drew.</summary>
        public static List<Gizmos.Shape> DrawGizmos()
        {
            Gizmos.drawn.Clear();
            foreach (var b in LiveBehaviours()) Call(b, "OnDrawGizmos");
            return Gizmos.drawn.ToList();
        }

        internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }

        internal static void WakeUp(GameObject go)
        {
            if (deferWake > 0 || go.isAsset || go.transform.root.gameObject.isAsset || !go.activeInHierarchy) return;
            foreach (var t in go.transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy).ToList())
            {
                t.gameObject.awakened = true;
                foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awakened).ToList())
                {
                    b.awakened = true;
                    Call(b, "Awake");
                }
            }
        }

        internal static void Call(MonoBehaviour target, string name, object arg = null)
        {
            var method = FindMessage(target.GetType(), name, arg != null);
            if (method == null) return;
            try { method.Invoke(target, arg != null ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        private static MethodInfo FindMessage(Type type, string name, bool withArg)
        {
            if (messages.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0));
            return messages[(type, name)] = found;
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            var live = objects.Where(o => o.activeInHierarchy);
            return type.IsAssignableFrom(typeof(GameObject)) ? live : live.SelectMany(o => o.components).Where(c => c && type.IsInstanceOfType(c));
        }

        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroys.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.SelfAndDescendants().ToList())
                {
                    foreach (var c in t.gameObject.components.ToList()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b && b.awakened) Call(b, "OnDestroy");
            c.destroyed = true;
            coroutines.RemoveAll(co => co.owner == c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.Where(c => c.owner == owner).ToList().ForEach(c => c.done = true);

        private static void Resume(Coroutine co)
        {
            if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); return; }
            if (co.waitFor is Coroutine other && !other.done) return;
            if (co.waitFor is float wake && Time.time < wake) return;
            if (co.waitFor is int stepped && stepped == frame) return;
            Step(co);
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                bool moved;
                try { moved = co.stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); moved = false; co.stack.Clear(); }
                if (!moved)
                {
                    co.stack.TryPop(out _);
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
                    continue;
                }
                var current = co.stack.Peek().Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = current is WaitForSeconds w ? Time.time + w.seconds : current is Coroutine c ? c : (object)frame;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invocations.Add(new Invocation { owner = owner, method = method, next = Time.time + time, repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour owner) => invocations.RemoveAll(i => i.owner == owner);

        internal static Object Clone(Object original, Transform parent, Action<GameObject> beforeAwake = null)
        {
            // Only a GameObject or a Component can be cloned in this stub. Any other Object, such
            // as a ScriptableObject, fails the cast and throws, unlike Unity, which instantiates
            // it.
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            deferWake++;
            GameObject root;
            try
            {
                root = CloneHierarchy(source, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                beforeAwake?.Invoke(root);
            }
            finally { deferWake--; }
            WakeUp(root);
            return original is GameObject ? root : map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            clone.SetActive(source.activeSelf);
            map[source] = clone;
            if (source.transform is RectTransform) clone.AddComponentInternal(typeof(RectTransform));
            map[source.transform] = clone.transform;
            foreach (var c in source.components.Skip(1).Where(c => c))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
                CloneHierarchy(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>
        /// Unity copies only public or SerializeField fields. This also copies private, unmarked
        /// fields that are declared in the same assembly as Engine. Like Unity, it skips
        /// NonSerialized and readonly fields.
        /// </summary>
        private static bool IsSerialized(FieldInfo f) =>
            !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Engine).Assembly);

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null value stays null in the clone. Unity's serializer instead gives a null
                // array, list or serializable class field an empty or new instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (var i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            var type = value.GetType();
            if (type.IsValueType || !(type.IsSerializable || type.Assembly == typeof(Engine).Assembly)) return value;
            var clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
