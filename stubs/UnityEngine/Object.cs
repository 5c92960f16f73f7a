// Stand-in for the engine: Object, with the engine's null for destroyed objects, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null)) return !Alive(b);
            if (ReferenceEquals(b, null)) return !Alive(a);
            return false;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object { return (T)Scene.Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Scene.Instantiate(original, parent); }

        public static void Destroy(Object obj) => Scene.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>Components of active scene objects, in the order they were made.</summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Scene.Live().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().Where(c => !c.destroyed).ToArray();
        }
    }
}
