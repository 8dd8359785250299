// Part of the stand-in for the Unity engine: object registry, message dispatch, activation, destruction, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal struct PendingDestroy { public Object obj; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Component> deferredList = new List<Component>();
        internal static readonly List<Component> pendingStart = new List<Component>();
        internal static readonly List<PendingDestroy> pendingDestroy = new List<PendingDestroy>();
        internal static readonly List<string> pendingLoads = new List<string>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();
        internal static int assetDepth, deferDepth;

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        // ---- messages ----

        // Methods with this name and at most one parameter, most derived first, any visibility.
        internal static MethodInfo[] Methods(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] ms;
            if (!cache.TryGetValue(key, out ms))
            {
                var l = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
                cache[key] = ms = l.ToArray();
            }
            return ms;
        }

        internal static MethodInfo Pick(MethodInfo[] ms, object arg, bool hasArg)
        {
            MethodInfo zero = null, one = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (zero == null) zero = m; }
                else if (one == null && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
            }
            return hasArg ? one ?? zero : zero ?? one;
        }

        internal static object[] Args(MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return null;
            Type t = ps[0].ParameterType;
            if (arg == null && t.IsValueType) arg = ps[0].HasDefaultValue && ps[0].DefaultValue != null ? ps[0].DefaultValue : Activator.CreateInstance(t);
            return new[] { arg };
        }

        // Calls the method; an exception is logged and the caller goes on. A returned IEnumerator runs as a coroutine.
        internal static void Invoke(Component c, MethodInfo m, object arg)
        {
            try
            {
                IEnumerator e = m.Invoke(c, Args(m, arg)) as IEnumerator;
                if (e != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo[] ms = Methods(c.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo m = Pick(ms, arg, hasArg);
            if (m != null) Invoke(c, m, arg);
            return m != null;
        }

        // Sends a message to every live component that should get per-frame calls.
        internal static void Dispatch(string name)
        {
            foreach (Component c in comps.ToArray())
                if (c.live && c.started && !c.destroyed && Methods(c.GetType(), name).Length > 0) Call(c, name);
        }

        // Calls the method on each component of the object; with requireReceiver, none having it is an error.
        internal static void Send(GameObject go, string name, object value, bool requireReceiver)
        {
            bool found = false;
            if (!go.destroyed && !go.isAsset && go.activeInHierarchy)
                foreach (Component c in go.comps.ToArray())
                    if (!c.destroyed && Call(c, name, value, value != null)) found = true;
            if (!found && requireReceiver)
                Debug.LogError("SendMessage: nothing on " + go.name + " takes " + name);
        }

        // ---- components and activation ----

        internal static Component Attach(GameObject go, Component c)
        {
            c.go = go;
            go.comps.Add(c);
            comps.Add(c);
            if (go.isAsset || c is Transform) return c;
            if (deferDepth > 0) { c.deferred = true; deferredList.Add(c); }
            else Sync(c);
            return c;
        }

        static bool IsEnabled(Component c) { Behaviour b = c as Behaviour; return b == null || b.enabledFlag; }

        // Brings the component's Awake / OnEnable / OnDisable state in line with its object and enabled flag.
        internal static void Sync(Component c)
        {
            if (c.destroyed || c.deferred || c.go == null || c.go.isAsset || c.go.dying) return;
            bool active = c.go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
                if (c.destroyed || c.go.dying) return;
                active = c.go.activeInHierarchy;
            }
            bool want = active && IsEnabled(c);
            if (want && !c.live)
            {
                c.live = true;
                if (!c.started) pendingStart.Add(c);
                Call(c, "OnEnable");
            }
            else if (!want && c.live)
            {
                c.live = false;
                Call(c, "OnDisable");
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (go.isAsset) return;
            foreach (Component c in go.comps.ToArray()) Sync(c);
            if (!go.activeInHierarchy)
                foreach (Component c in go.comps.ToArray()) if (c is MonoBehaviour) Coroutine.Stop((MonoBehaviour)c);
            foreach (Transform ch in go.transform.children.ToArray()) SyncTree(ch.go);
        }

        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            deferDepth = 0;
            Component[] list = deferredList.ToArray();
            deferredList.Clear();
            foreach (Component c in list) { c.deferred = false; Sync(c); }
        }

        internal static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform ch in go.transform.children) Collect(ch.go, into);
        }

        // The object alone, or with its children (depth first).
        internal static List<Component> Gather(GameObject go, Type type, bool children, bool includeInactive)
        {
            var gos = new List<GameObject>();
            if (children) Collect(go, gos);
            else gos.Add(go);
            var l = new List<Component>();
            foreach (GameObject g in gos)
                if (includeInactive || g.activeInHierarchy)
                    foreach (Component c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
            return l;
        }

        internal static T[] Typed<T>(List<Component> l)
        {
            var a = new T[l.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
            return a;
        }

        internal static Object[] FindAll(Type type)
        {
            var l = new List<Object>();
            foreach (GameObject g in objects)
            {
                if (g.isAsset || g.destroyed || !g.activeInHierarchy || (g.hideFlags & HideFlags.DontSave) != 0) continue;
                if (type.IsInstanceOfType(g)) l.Add(g);
                foreach (Component c in g.comps)
                    if (!c.destroyed && (c.hideFlags & HideFlags.DontSave) == 0 && type.IsInstanceOfType(c)) l.Add(c);
            }
            Array a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), l.Count);
            for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
            return (Object[])a;
        }

        // ---- destruction ----

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroy: a Transform goes only with its GameObject (" + obj.name + ")"); return; }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.dying) return;
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.comps.ToArray())
                        if (c.live && !c.destroyed) { c.live = false; Call(c, "OnDisable"); }
                foreach (GameObject g in all) g.dying = true;
                foreach (GameObject g in all) foreach (Component c in g.comps.ToArray()) Kill(c);
                foreach (GameObject g in all) g.destroyed = true;
                go.transform.SetParentRaw(null);
            }
            else if (comp != null) Kill(comp);
            else obj.destroyed = true;
            comps.RemoveAll(c => c.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c.live) { c.live = false; Call(c, "OnDisable"); }
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour) Coroutine.Stop((MonoBehaviour)c);
            if (!(c is Transform)) c.go.comps.Remove(c);
        }

        internal static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroy.FindAll(p => p.due <= Time.time);
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(p => p.due <= Time.time);
                foreach (PendingDestroy p in due) DestroyNow(p.obj);
            }
        }

        // ---- scenes ----

        internal static void Load(string name, bool additive)
        {
            Action build;
            if (name == null || !scenes.TryGetValue(name, out build))
            {
                Debug.LogError("LoadLevel: no scene registered as '" + name + "'");
                return;
            }
            if (!additive)
            {
                foreach (GameObject g in objects.ToArray())
                    if (!g.isAsset && !g.destroyed && g.transform.parentT == null && (g.hideFlags & HideFlags.DontSave) == 0)
                        DestroyNow(g);
            }
            deferDepth++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { EndDefer(); }
        }

        internal static void ProcessLoads()
        {
            var loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (string l in loads) Load(l, true);
        }
    }
}
