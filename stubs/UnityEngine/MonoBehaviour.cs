// Stand-in for Unity's engine (UnityEngine): MonoBehaviour with coroutines (WaitForSeconds, nested routines) and Invoke; YieldInstruction, WaitForSeconds, Coroutine. Written for this game's calls; no renderer.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps coroutines and delayed Invoke calls in two shared static lists, which the host drives
    /// each frame through StepAll and RunInvokes. Begin runs a routine to its first yield at once.
    /// A WaitForSeconds yield sets a game-time resume point, and a yielded IEnumerator or
    /// unfinished Coroutine parks the parent until Finish steps it again at once. StepAll skips any
    /// routine already stepped this frame. Stop and Forget mark routines done, so a step that is
    /// running ends without further work.
    /// </summary>
    public class YieldInstruction { }

    // Waits that many seconds of game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;          // set when started by name
        internal bool done;
        internal double resumeAt;        // game time to wait for
        internal Coroutine waitingOn;    // nested routine to wait for
        internal Coroutine waiter;       // the routine waiting for this one
        internal int lastFrame = -1;
    }

    class Invocation { internal MonoBehaviour owner; internal string method; internal double at; }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();

        // Runs the routine to its first yield at once; it then resumes in the frame's coroutine step.
        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Host.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name); return null; }
            return Begin(m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { null } : null) as IEnumerator, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in routines.ToArray()) if (ReferenceEquals(c.owner, this) && c.method == methodName) Stop(c);
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new Invocation { owner = this, method = methodName, at = Time.now + time });
        }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
        public void CancelInvoke() { invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }

        Coroutine Begin(IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (destroyed || gameObject.asset || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine, method = method };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = Host.frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (System.Exception e) { Host.Report(e, c.owner, "coroutine"); more = false; }
            if (c.done) return;   // stopped while it ran
            if (!more) { Finish(c); return; }
            object y = c.routine.Current;
            c.resumeAt = 0;
            c.waitingOn = null;
            if (y is WaitForSeconds w) c.resumeAt = Time.now + w.seconds;
            else if (y is IEnumerator e) y = c.owner.Begin(e, null);
            if (y is Coroutine child && !child.done) { c.waitingOn = child; child.waiter = c; }
        }

        // A finished routine resumes the one waiting for it at once.
        static void Finish(Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
            Coroutine w = c.waiter;
            if (w != null && !w.done && w.waitingOn == c) { w.waitingOn = null; Step(w); }
        }

        static void Stop(Coroutine c) { c.done = true; routines.Remove(c); }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in routines.ToArray()) if (ReferenceEquals(c.owner, mb)) Stop(c);
        }

        internal static void Forget(MonoBehaviour mb) { StopAll(mb); invokes.RemoveAll(i => ReferenceEquals(i.owner, mb)); }

        // One coroutine step per frame: routines not run yet this frame and not waiting.
        internal static void StepAll()
        {
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.lastFrame != Host.frame && c.waitingOn == null && c.resumeAt <= Time.now + Host.Eps) Step(c);
        }

        internal static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.at <= Time.now + Host.Eps).ToList())
            {
                if (!invokes.Remove(i) || i.owner.destroyed) continue;
                if (Host.FindMethod(i.owner.GetType(), i.method) == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Host.Send(i.owner, i.method, null);
            }
        }
    }
}
