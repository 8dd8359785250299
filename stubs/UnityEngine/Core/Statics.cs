// Part of the stand-in for the Unity engine: Time, Application, Resources, QualitySettings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD, realD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)timeD; } }
        public static float unscaledTime { get { return (float)unscaledD; } }
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            timeD += deltaTime;
            unscaledD += dt;
            realD += dt;
        }

        internal static void Reset()
        {
            timeD = unscaledD = realD = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get { return Engine.loadedLevelName; } }
        public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }

        // Both take effect at the end of the frame.
        public static void LoadLevel(string name) { Engine.pendingLoads.Add(new KeyValuePair<string, bool>(name, false)); }
        public static void LoadLevelAdditive(string name) { Engine.pendingLoads.Add(new KeyValuePair<string, bool>(name, true)); }

        public static void Quit() { EngineHost.quitRequested = true; }

        // The stand-in never has a Pro licence.
        public static bool HasProLicense() { return false; }
    }

    public static class Resources
    {
        static string Norm(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        static Object Match(Object asset, Type type)
        {
            if (Object.IsNull(asset)) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            GameObject go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string p = Norm(path);
            foreach (var r in Engine.resources)
                if (string.Equals(r.Key, p, StringComparison.OrdinalIgnoreCase))
                {
                    Object o = Match(r.Value, systemTypeInstance);
                    if (o != null) return o;
                }
            return null;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // The assets registered directly under the folder.
        static List<Object> All(string path, Type type)
        {
            string p = Norm(path);
            var l = new List<Object>();
            foreach (var r in Engine.resources)
            {
                int slash = r.Key.LastIndexOf('/');
                if (string.Equals(slash < 0 ? "" : r.Key.Substring(0, slash), p, StringComparison.OrdinalIgnoreCase))
                {
                    Object o = Match(r.Value, type);
                    if (o != null) l.Add(o);
                }
            }
            return l;
        }
        public static Object[] LoadAll(string path) { return All(path, typeof(Object)).ToArray(); }
        public static Object[] LoadAll(string path, Type systemTypeInstance) { return All(path, systemTypeInstance).ToArray(); }
        public static T[] LoadAll<T>(string path) where T : Object { return All(path, typeof(T)).ConvertAll(o => (T)o).ToArray(); }
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }
}
