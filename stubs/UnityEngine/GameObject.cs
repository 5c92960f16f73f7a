// Stand-in for the engine: GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, activeSelfValue = true;
        readonly Transform transformValue;

        public GameObject(string name)
        {
            this.name = name;
            transformValue = (Transform)AddComponent(typeof(Transform));
            Scene.objects.Add(this);
        }

        public Transform transform => transformValue;
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy
        {
            get { for (var t = transform; t != null; t = t.parentValue) if (!t.gameObject.activeSelfValue) return false; return true; }
        }
        internal bool inScene => !destroyed && !transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Scene.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            if (transformValue != null) Scene.Refresh(c);
            return c;
        }

        internal IEnumerable<Component> Live(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c));
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => Live(type).FirstOrDefault();
        public T[] GetComponents<T>() => Live(typeof(T)).Cast<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            Collect(transform, type, includeInactive, found);
            return found.ToArray();
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.Live(type));
            foreach (var child in t.children.ToArray()) Collect(child, type, includeInactive, found);
        }
        /// <summary>Searches this object and its parents, active or not.</summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentValue)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectValue;
        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue.transform;
        internal override string GetName() => gameObjectValue.name;
        internal override void SetName(string value) => gameObjectValue.name = value;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        [NonSerialized] internal bool awoken, on;
        public bool enabled
        {
            get { return enabledValue; }
            set { if (enabledValue == value) return; enabledValue = value; Scene.Refresh(this); }
        }
        public bool isActiveAndEnabled => on;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);
    }
}
