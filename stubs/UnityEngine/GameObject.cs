// Part of the stand-in for the Unity engine: GameObject (components, activation, tag, layer, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true, isAsset, dying;
        readonly Transform tr;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.assetDepth > 0;
            Engine.objects.Add(this);
            tr = (Transform)Engine.Attach(this, new Transform());
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Tags start empty here, where Unity gives "Untagged", and any string is accepted, where
        /// Unity throws for a tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "";

        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return activeFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            activeFlag = value;
            Engine.SyncTree(this);
        }

        public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return Engine.Typed<T>(Engine.Gather(this, typeof(T), false, true)); }
        public T GetComponentInChildren<T>() { List<Component> l = Engine.Gather(this, typeof(T), true, false); return l.Count > 0 ? (T)(object)l[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Engine.Typed<T>(Engine.Gather(this, typeof(T), true, includeInactive)); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component added = Engine.Attach(this, (Component)Activator.CreateInstance(type, true));
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            return added;
        }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, true); }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }
}
