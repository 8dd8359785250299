// Part of the stand-in for the Unity engine: legacy Animation with named clips timed by Time.time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever, Clamp = Once }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        float t, lastSync, spd = 1f;
        bool on;
        internal AnimationState(AnimationClip clip, string name, WrapMode wrap) { this.clip = clip; this.name = name; wrapMode = wrap; }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public WrapMode wrapMode { get; set; }
        public float weight { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

        // Brings time up to Time.time; a clip that does not loop stops once its length has run.
        void Sync()
        {
            float now = Time.time;
            if (on && now > lastSync)
            {
                t += (now - lastSync) * spd;
                if (!Loops && spd > 0 && t >= length) { on = false; t = 0; weight = 0; }
            }
            lastSync = now;
        }

        public bool enabled { get { Sync(); return on; } set { Sync(); on = value; } }
        public float time { get { Sync(); return t; } set { Sync(); t = value; } }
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
        AnimationClip defaultClip;
        WrapMode wrap;

        public bool playAutomatically { get; set; } = true;

        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
        }

        public WrapMode wrapMode
        {
            get { return wrap; }
            set { wrap = value; foreach (AnimationState s in states) s.wrapMode = value; }
        }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        public bool isPlaying { get { return states.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName, clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrap));
        }

        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

        void Start() { if (playAutomatically && defaultClip != null) Play(); }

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

        public bool Play() { return defaultClip != null && Begin(defaultClip.name); }
        public bool Play(string animation) { return Begin(animation); }

        // Fades are instant in the stand-in.
        public void CrossFade(string animation, float fadeLength = 0.3f) { Begin(animation); }

        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            AnimationState s = Find(animation);
            if (s == null) return;
            s.weight = targetWeight;
            s.enabled = targetWeight > 0;
        }

        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; s.weight = 0; } }
        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) { s.enabled = false; s.time = 0; s.weight = 0; }
        }
    }
}
