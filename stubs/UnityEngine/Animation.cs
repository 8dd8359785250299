// Part of the stand-in for the Unity engine: legacy Animation with named clips timed by Time.time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // No clip here loops: each plays once.
    public enum WrapMode { Default }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationState
    {
        float t, lastSync, spd = 1f;
        bool on;
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

        internal AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public WrapMode wrapMode { get { return WrapMode.Default; } }
        public float weight { get; internal set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        // Brings time up to Time.time; the clip stops once its length has run.
        void Sync()
        {
            float now = Time.time;
            if (on && now > lastSync)
            {
                t += (now - lastSync) * spd;
                if (spd > 0 && t >= length) { on = false; t = 0; weight = 0; }
            }
            lastSync = now;
        }

        /// <summary>
        /// Unlike Unity, where any script may set an AnimationState's enabled, time and weight,
        /// these setters are internal here, so only this Animation changes them.
        /// </summary>
        internal bool enabled { get { Sync(); return on; } set { Sync(); on = value; } }
        public float time { get { Sync(); return t; } internal set { Sync(); t = value; } }
        public float speed { get { return spd; } set { Sync(); spd = value; } }
        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        // The clip that Play() and the start play.
        public AnimationClip clip { get; set; }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
        }

        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

        // The default clip starts by itself.
        void Start() { if (clip != null) Play(); }

        AnimationState Find(string name)
        {
            AnimationState s = this[name];
            if (s == null) Debug.LogWarning("Animation: " + gameObject.name + " has no clip named " + name);
            return s;
        }

        // Starts the state (without rewinding one that already plays) and stops the others.
        bool Begin(string name)
        {
            AnimationState s = Find(name);
            if (s == null) return false;
            foreach (AnimationState o in states)
                if (o != s) { o.enabled = false; o.time = 0; o.weight = 0; }
            s.enabled = true;
            s.weight = 1f;
            return true;
        }

        public bool Play() { return clip != null && Begin(clip.name); }
        public bool Play(string animation) { return Begin(animation); }

        // Fades are instant in the stand-in.
        public void CrossFade(string animation, float fadeLength) { Begin(animation); }

        /// <summary>
        /// Unity fades the weight toward targetWeight over fadeLength; here the weight is set at
        /// once, fadeLength is ignored, and a target of 0 or less disables the state.
        /// </summary>
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState s = Find(animation);
            if (s == null) return;
            s.weight = targetWeight;
            s.enabled = targetWeight > 0;
        }

        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; s.weight = 0; } }
    }
}
