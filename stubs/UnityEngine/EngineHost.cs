// Part of the stand-in for the Unity engine: the host surface that drives frames, scenes and assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static bool quitRequested;
        static string dataPath;

        // Defaults to a folder under the temp directory; created when asked for.
        public static string persistentDataPath
        {
            get
            {
                string p = dataPath ?? Path.Combine(Path.GetTempPath(), "engine-standin-" + Environment.ProcessId);
                Directory.CreateDirectory(p);
                return p;
            }
            set { dataPath = value; }
        }

        // Ends the run as Unity does (OnDisable, OnDestroy for the scene's objects), then forgets every
        // object, scene, resource, the time and the quit flag.
        public static void Reset()
        {
            foreach (GameObject g in Engine.objects.ToArray())
                if (!g.destroyed && !g.isAsset && g.transform.parent == null) Engine.DestroyNow(g);
            foreach (GameObject g in Engine.objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            Engine.objects.Clear();
            Engine.comps.Clear();
            Engine.deferredList.Clear();
            Engine.pendingStart.Clear();
            Engine.pendingDestroy.Clear();
            Engine.pendingLoads.Clear();
            Engine.scenes.Clear();
            Engine.resources.Clear();
            Engine.assetDepth = Engine.deferDepth = 0;
            Coroutine.running.Clear();
            Time.Reset();
            quitRequested = false;
            ResetRest();
        }

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

        public static void RegisterResource(string path, Object asset)
        {
            Engine.resources.Add(new KeyValuePair<string, Object>(path.Replace('\\', '/').Trim('/'), asset));
        }

        // While open, created GameObjects are assets: outside the scene, without messages, not found by Find*.
        public static IDisposable BuildingAssets() { Engine.assetDepth++; return new AssetScope(); }

        sealed class AssetScope : IDisposable
        {
            bool closed;
            public void Dispose() { if (!closed && Engine.assetDepth > 0) Engine.assetDepth--; closed = true; }
        }

        public static void LoadScene(string name) { Engine.Load(name, false); }

        public static void Frame(float deltaTime = 1f / 30f)
        {
            Time.Advance(deltaTime);
            for (int guard = 0; Engine.pendingStart.Count > 0 && guard < 100; guard++)
            {
                Component[] starts = Engine.pendingStart.ToArray();
                Engine.pendingStart.Clear();
                foreach (Component c in starts)
                    if (c.live && !c.started && !c.destroyed) { c.started = true; Engine.Call(c, "Start"); }
            }
            Engine.Dispatch("Update");
            Coroutine.Tick();
            Engine.Dispatch("LateUpdate");
            BeginGuiRest();
            Engine.Dispatch("OnGUI");
            Engine.ProcessDestroys();
            Engine.ProcessLoads();
            EndFrameRest();
        }

        public static void Frames(int count, float deltaTime = 1f / 30f) { for (int i = 0; i < count; i++) Frame(deltaTime); }

        public static void Pause(bool paused)
        {
            foreach (Component c in Engine.comps.ToArray())
                if (c.live && !c.destroyed) Engine.Call(c, "OnApplicationPause", paused, true);
        }

        // Live scene components of a type, active or not (for the other engine parts).
        internal static IEnumerable<T> LiveOfType<T>() where T : Component
        {
            foreach (Component c in Engine.comps.ToArray())
                if (!c.destroyed && !c.go.isAsset && c is T) yield return (T)c;
        }
    }
}
