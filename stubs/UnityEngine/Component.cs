// Part of the stand-in for the Unity engine: Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started, deferred;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go != null ? go.transform : null; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        public Animation animation { get { return go.animation; } }
        public Renderer renderer { get { return go.renderer; } }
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
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }

        // Stops only the coroutines started by that method name; the stand-in starts none by name.
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() { Coroutine.Stop(this); }
    }
}
