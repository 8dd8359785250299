// Part of the stand-in for the Unity engine: coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        MonoBehaviour owner;
        IEnumerator routine;
        bool done, timed;
        double resumeAt;
        Coroutine waitFor;
        int lastFrame;

        Coroutine() { }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: no routine given"); return null; }
            if (owner.destroyed || owner.go == null || owner.go.isAsset || !owner.go.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine: " + owner.name + " is not active, the routine does not run");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            running.Add(co);
            co.Step();
            return co;
        }

        // Stops all of the owner's coroutines.
        internal static void Stop(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
                if (ReferenceEquals(co.owner, owner)) { co.done = true; running.Remove(co); }
        }

        // Runs until the next yield and records what to wait for.
        void Step()
        {
            lastFrame = Time.frameCount;
            waitFor = null;
            timed = false;
            while (true)
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (done) return;
                if (!more) { Finish(); return; }
                object y = routine.Current;
                if (y is IEnumerator) y = Start(owner, (IEnumerator)y);
                Coroutine c = y as Coroutine;
                if (c != null)
                {
                    if (c.done) continue;
                    waitFor = c;
                    return;
                }
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) { timed = true; resumeAt = Time.timeD + w.seconds; }
                return;
            }
        }

        void Finish()
        {
            done = true;
            running.Remove(this);
            foreach (Coroutine co in running.ToArray())
                if (ReferenceEquals(co.waitFor, this) && !co.done) co.Step();
        }

        // The per-frame pass, after Update.
        internal static void Tick()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.lastFrame == Time.frameCount) continue;
                if (co.owner.destroyed || co.owner.go.dying || !co.owner.go.activeInHierarchy) { co.done = true; running.Remove(co); continue; }
                if (co.waitFor != null ? co.waitFor.done : !co.timed || Time.timeD >= co.resumeAt) co.Step();
            }
        }
    }
}
