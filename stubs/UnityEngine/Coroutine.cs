// Stand-in for the engine: coroutines of a MonoBehaviour and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        MonoBehaviour owner;
        IEnumerator routine;
        bool done;
        Phase waitFor;      // ResumeFixed, ResumeFrame (null, WaitForSeconds, others) or ResumeEnd; Idle while waiting on a nested coroutine
        float until;
        int frame;
        Phase phase;
        readonly List<Coroutine> waiters = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.inScene || !owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            Scene.coroutines.Add(c);
            c.Step();
            return c;
        }

        void Step()
        {
            bool moved;
            try { moved = routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); moved = false; }
            if (done) return;
            if (!moved) { Finish(); return; }
            var current = routine.Current;
            frame = Time.frameCount; phase = Scene.phase; until = float.MinValue; waitFor = Phase.ResumeFrame;
            if (current is WaitForFixedUpdate) waitFor = Phase.ResumeFixed;
            else if (current is WaitForEndOfFrame) waitFor = Phase.ResumeEnd;
            else if (current is WaitForSeconds w) until = Time.time + w.seconds;
            else
            {
                var nested = current as Coroutine ?? (current is IEnumerator e ? Start(owner, e) : null);
                if (nested != null && !nested.done) { waitFor = Phase.Idle; nested.waiters.Add(this); }
            }
        }

        void Finish()
        {
            Stop();
            foreach (var w in waiters.ToList()) if (!w.done) w.Step();
        }

        internal void Stop() { done = true; Scene.coroutines.Remove(this); }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (var c in Scene.coroutines.Where(c => c.owner == (object)owner).ToList()) c.Stop();
        }

        internal static void Resume(Phase pass)
        {
            var threshold = pass == Phase.ResumeFrame ? Phase.Update : pass;
            foreach (var c in Scene.coroutines.ToList())
            {
                if (c.done || c.waitFor != pass || (c.frame == Time.frameCount && c.phase >= threshold)) continue;
                // In this stub time moves by a fixed 1/60 s per frame, and a target within 1e-5 s
                // counts as reached. For example, WaitForSeconds(0.1f) yielded at frame 10 resumes
                // at frame 16. In Unity, frame times vary.
                if (pass == Phase.ResumeFrame && Time.time + 1e-5f < c.until) continue;
                c.Step();
            }
        }
    }
}
