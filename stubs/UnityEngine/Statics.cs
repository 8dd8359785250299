// Part of the stand-in for the Unity engine: Time, Application, Resources, QualitySettings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, realD;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeD; } }
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            timeD += deltaTime;
            realD += dt;
        }

        internal static void Reset()
        {
            timeD = realD = 0;
            deltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        // Frames run when the host calls for them, so the rate is not kept.
        public static int targetFrameRate { set { } }
        public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }

        // Takes effect at the end of the frame.
        public static void LoadLevelAdditive(string name) { Engine.pendingLoads.Add(name); }

        public static void Quit() { EngineHost.quitRequested = true; }

        // The stand-in never has a Pro licence.
        public static bool HasProLicense() { return false; }
    }

    public static class Resources
    {
        static string Norm(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        public static Object Load(string path)
        {
            string p = Norm(path);
            foreach (var r in Engine.resources)
                if (string.Equals(r.Key, p, StringComparison.OrdinalIgnoreCase) && !Object.IsNull(r.Value)) return r.Value;
            return null;
        }

        // The assets registered directly under the folder.
        public static Object[] LoadAll(string path)
        {
            string p = Norm(path);
            var l = new List<Object>();
            foreach (var r in Engine.resources)
            {
                int slash = r.Key.LastIndexOf('/');
                if (string.Equals(slash < 0 ? "" : r.Key.Substring(0, slash), p, StringComparison.OrdinalIgnoreCase) && !Object.IsNull(r.Value))
                    l.Add(r.Value);
            }
            return l.ToArray();
        }
    }

    // Nothing is drawn, so the level changes nothing.
    public static class QualitySettings
    {
        public static void SetQualityLevel(int index) { }
    }
}
