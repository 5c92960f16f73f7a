// Stand-in for the engine: the host's entry points (Engine), the scene and its frame loop, Time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Destroys every object (prefabs too) and resets time, input, random and physics.</summary>
        public static void LoadScene() => Scene.Load();
        /// <summary>Runs exactly one frame of 1/60 s.</summary>
        public static void Frame() => Scene.Frame();
        public static void Frames(int n) { for (var i = 0; i < n; i++) Scene.Frame(); }
        /// <summary>A GameObject outside the scene (no messages, not found); Object.Instantiate copies it into the scene.</summary>
        public static GameObject CreatePrefab(string name) { var go = new GameObject(name); go.prefab = true; return go; }
    }

    /// <summary>
    /// Every clock here is the frame count times a fixed 1/60 s, so deltaTime, fixedDeltaTime and
    /// the unscaled times all equal the scaled ones. In Unity frame times vary, time scale applies,
    /// and the default fixed step is 0.02 s.
    /// </summary>
    public static class Time
    {
        internal const float step = 1f / 60f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * step;
        public static float deltaTime => step;
        public static float unscaledDeltaTime => step;
        public static float unscaledTime => time;
        public static float fixedDeltaTime => step;
        public static float fixedTime => time;
        public static float timeSinceLevelLoad => time;
    }

    enum Phase { Start, FixedUpdate, Physics, ResumeFixed, Update, ResumeFrame, LateUpdate, Visibility, ResumeEnd, Destroy, Idle }

    static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static Phase phase = Phase.Idle;
        static bool building;

        internal static IEnumerable<GameObject> Live() => objects.ToArray().Where(g => g.inScene);
        internal static IEnumerable<T> All<T>() where T : Component
        {
            return Live().SelectMany(g => g.components.ToArray()).OfType<T>().Where(c => !c.destroyed);
        }

        internal static void Load()
        {
            for (var i = 0; i < 10 && objects.Count > 0; i++)
                foreach (var go in objects.ToArray()) if (go.transform.parentValue == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            Time.frameCount = 0;
            phase = Phase.Idle;
            Input.Reset(); Random.Reset(); World2D.Reset();
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Input.NextFrame();
            phase = Phase.Start; RunStarts();
            // FixedUpdate and the physics step run exactly once per frame here. Unity runs as many
            // fixed steps as the elapsed time calls for, which can be none or several.
            phase = Phase.FixedUpdate; Broadcast("FixedUpdate");
            phase = Phase.Physics; World2D.Step();
            phase = Phase.ResumeFixed; Coroutine.Resume(Phase.ResumeFixed);
            phase = Phase.Start; RunStarts();
            phase = Phase.Update; Broadcast("Update");
            phase = Phase.ResumeFrame; Coroutine.Resume(Phase.ResumeFrame);
            phase = Phase.LateUpdate; Broadcast("LateUpdate");
            phase = Phase.Visibility; Renderer.UpdateVisibility();
            phase = Phase.ResumeEnd; Coroutine.Resume(Phase.ResumeEnd);
            // Objects passed to Destroy go only at the very end of the frame, after end-of-frame
            // coroutines. Unity destroys them after the current Update loop, before rendering.
            phase = Phase.Destroy; FlushDestroyed();
            phase = Phase.Idle;
        }

        static void RunStarts()
        {
            for (var pass = 0; pass < 100; pass++)
            {
                var pending = All<MonoBehaviour>().Where(b => b.on && !b.started).ToList();
                if (pending.Count == 0) return;
                foreach (var b in pending)
                    if (b.on && !b.started) { b.started = true; Send(b, "Start"); }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in All<MonoBehaviour>().ToList())
                if (b.on && b.started && !b.destroyed) Send(b, message);
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.on && !b.destroyed) Send(b, message, arg);
        }

        internal static void Send(MonoBehaviour target, string message, object arg = null)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                // The message method nearest to the behaviour's own type, private ones of base classes too, with the message's argument or none.
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == message && m.GetParameters().Length <= (arg == null ? 0 : 1) && m.GetParameters().All(p => p.ParameterType.IsInstanceOfType(arg)))
                        .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                var result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        // Awake when a behaviour first lives in the scene (object active in hierarchy), OnEnable/OnDisable as it turns on/off.
        internal static void Refresh(Component c)
        {
            var b = c as Behaviour;
            if (building || b == null || b.destroyed) return;
            var mono = b as MonoBehaviour;
            var go = b.gameObject;
            if (!b.awoken && go.inScene && go.activeInHierarchy)
            {
                b.awoken = true;
                if (mono != null) Send(mono, "Awake");
            }
            var live = go.inScene && go.activeInHierarchy;
            var on = live && b.awoken && b.enabled && !b.destroyed;
            if (on != b.on)
            {
                b.on = on;
                if (mono != null) Send(mono, on ? "OnEnable" : "OnDisable");
            }
            if (mono != null && !live) Coroutine.Stop(mono);
        }

        internal static void Refresh(GameObject go)
        {
            if (building) return;
            foreach (var c in go.components.ToArray()) Refresh(c);
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0)
            {
                var obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var gos = new List<GameObject>();
            var comps = new List<Component>();
            // Destroying a Transform here, in the branch below, destroys its game object. Unity
            // refuses that with an error.
            if (obj is GameObject root)
            {
                Collect(root, gos);
                comps.AddRange(gos.SelectMany(g => g.components));
            }
            else if (obj is Transform t) { Destroy(t.gameObject); return; }
            else comps.Add((Component)obj);
            foreach (var b in comps.OfType<MonoBehaviour>().Where(b => b.on).ToList())
            {
                b.on = false;
                Send(b, "OnDisable");
            }
            foreach (var go in gos) go.destroyed = true;
            foreach (var c in comps) c.destroyed = true;
            if (obj is GameObject g0)
            {
                g0.transform.parentValue?.children.Remove(g0.transform);
                g0.transform.parentValue = null;
                objects.RemoveAll(gos.Contains);
            }
            else ((Component)obj).gameObject.components.Remove((Component)obj);
            foreach (var b in comps.OfType<MonoBehaviour>())
            {
                Coroutine.Stop(b);
                if (b.awoken) Send(b, "OnDestroy");
            }
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transform.children) Collect(child.gameObject, list);
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            building = true;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                else
                {
                    copy.transform.localPosition = source.transform.position;
                    copy.transform.localRotation = source.transform.rotation;
                    copy.transform.localScale = source.transform.lossyScale;
                }
            }
            finally { building = false; }
            Refresh(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelfValue = source.activeSelfValue, layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly object skip = new object();

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                var engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    var value = CopyValue(f.GetValue(from), map, depth);
                    if (value != skip) f.SetValue(to, value);
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy. Unity's serializer does not keep null for
            // serializable classes or lists, and gives the clone an instance or an empty list
            // instead.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            // The copy takes the value's runtime type. Unity serializes plain serializable fields
            // by their declared type, so a derived instance would come back as the base type
            // there.
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType && type.Assembly == typeof(Object).Assembly) return value;
            if (depth > 10) return skip;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++) { var v = CopyValue(array.GetValue(i), map, depth + 1); if (v != skip) copy.SetValue(v, i); }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var item in (System.Collections.IList)value) { var v = CopyValue(item, map, depth + 1); list.Add(v == skip ? null : v); }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type)
                    : Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return skip;
        }
    }
}
