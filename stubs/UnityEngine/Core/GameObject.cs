// Part of the stand-in for the Unity engine: GameObject (components, activation, tag, layer, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true, isAsset, dontDestroy, dying;
        readonly Transform tr;

        public GameObject() : this("object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.assetDepth > 0;
            Engine.objects.Add(this);
            tr = (Transform)Engine.Attach(this, new Transform());
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get; set; } = "";
        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return activeFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            activeFlag = value;
            Engine.SyncTree(this);
        }

        public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { foreach (Component c in comps) if (c.GetType().Name == type) return c; return null; }
        public Component[] GetComponents(Type type) { return Engine.Gather(this, type, 0, true).ToArray(); }
        public T[] GetComponents<T>() { return Engine.Typed<T>(Engine.Gather(this, typeof(T), 0, true)); }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component GetComponentInChildren(Type type) { List<Component> l = Engine.Gather(this, type, 1, false); return l.Count > 0 ? l[0] : null; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Engine.Typed<T>(Engine.Gather(this, typeof(T), 1, includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Engine.Gather(this, type, 1, includeInactive).ToArray(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type) { List<Component> l = Engine.Gather(this, type, 2, false); return l.Count > 0 ? l[0] : null; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component added = Engine.Attach(this, (Component)Activator.CreateInstance(type, true));
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            return added;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.Send(this, methodName, value, options, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options, 0); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.Send(this, methodName, parameter, options, 1); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options, 1); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Engine.Send(this, methodName, value, options, 2); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options, 2); }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
    }
}
