// Part of the stand-in for the Unity engine: the base Object (null semantics, Instantiate, Destroy, Find).
using System;

namespace UnityEngine
{
    // The stand-in shows no hierarchy, so hiding only adds to not saving.
    [Flags]
    public enum HideFlags { DontSave = 1, HideAndDontSave = 3 }

    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public string name
        {
            get { Component c = this as Component; return c != null ? (c.go != null ? c.go.name : "") : objName; }
            set { Component c = this as Component; if (c != null) { if (c.go != null) c.go.name = value; } else objName = value; }
        }

        // DontSave objects survive level loads and are not found by FindObjectsOfType.
        public HideFlags hideFlags { get; set; }

        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return this == (other as Object); }
        /// <summary>
        /// Unity's ToString gives the name, then the full type name in parentheses, not this
        /// format.
        /// </summary>
        public override string ToString() { return destroyed ? "(destroyed " + GetType().Name + ")" : GetType().Name + " " + name; }

        internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        internal Object Shallow() { Object o = (Object)MemberwiseClone(); o.id = ++nextId; o.destroyed = false; return o; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, false, default(Vector3), default(Quaternion)); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.pendingDestroy.Add(new Engine.PendingDestroy { obj = obj, due = Time.time + t }); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type); }
    }
}
