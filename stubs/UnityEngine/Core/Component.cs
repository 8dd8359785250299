// Part of the stand-in for the Unity engine: Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started, deferred;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go != null ? go.transform : null; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }

        public Animation animation { get { return go.animation; } }
        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public AudioSource audio { get { return go.audio; } }
        public Camera camera { get { return go.camera; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set { if (enabledFlag != value) { enabledFlag = value; Engine.Sync(this); } }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Engine.Pick(Engine.Methods(GetType(), methodName), value, value != null);
            IEnumerator routine = null;
            try { if (m != null) routine = m.Invoke(this, Engine.Args(m, value)) as IEnumerator; }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            if (routine == null) { Debug.LogError("StartCoroutine: no routine named " + methodName + " on " + name); return null; }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Coroutine.Stop(this, methodName); }
        public void StopAllCoroutines() { Coroutine.Stop(this, null); }
    }
}
