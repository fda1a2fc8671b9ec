// Stand-in for the part of the Unity engine that drives scripts: the live behaviours with their
// Start/Update/LateUpdate calls, coroutines, Invoke and delayed destroys. stubs/Player calls
// Frame() once a frame; everything runs on that one thread, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines keep a stack of enumerators, so a yielded IEnumerator runs inline inside its
    /// parent. Frame walks the behaviours, coroutines, invokes and timed actions in a fixed order,
    /// iterating over copies so that additions or removals mid-loop don't break the walk.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal object waitingOn;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only ever 0 or 1 here, and allowSceneActivation is stored but never read;
        /// Unity reports partial progress and holds a scene load at 0.9 while activation is off.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; }
    }

    public static class PlayerLoop
    {
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(float at, Action action)> timed = new List<(float, Action)>();

        /// <summary>Frames run so far.</summary>
        public static int frameCount { get; private set; }

        internal static void Track(MonoBehaviour b) { if (!behaviours.Contains(b)) behaviours.Add(b); }

        internal static void Forget(MonoBehaviour b)
        {
            behaviours.Remove(b);
            StopAllCoroutines(b);
            CancelInvoke(b, null);
        }

        internal static void After(float seconds, Action action) { timed.Add((Time.time + seconds, action)); }

        /// <summary>One frame: Start for new behaviours, FixedUpdate, the physics step, Update, coroutines, Invoke, LateUpdate.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            List<MonoBehaviour> live = behaviours.Where(Runs).ToList();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && Runs(b)) { b.started = true; b.Call("Start"); }
            }
            // FixedUpdate and the physics step run exactly once a frame, using the scaled frame
            // step; Unity runs them zero or more times a frame at a fixed timestep.
            foreach (MonoBehaviour b in live) if (Runs(b)) b.Call("FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            foreach (MonoBehaviour b in live) if (Runs(b)) b.Call("Update");
            foreach (Coroutine c in coroutines.ToList()) if (!c.done) Resume(c, false);
            foreach (var inv in invokes.ToList())
            {
                if (inv.at > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.repeat >= 0) invokes.Add((inv.owner, inv.method, Time.time + inv.repeat, inv.repeat));
                if (!inv.owner.destroyed) inv.owner.Call(inv.method);
            }
            foreach (var t in timed.ToList()) if (t.at <= Time.time) { timed.Remove(t); t.action(); }
            foreach (MonoBehaviour b in live) if (Runs(b)) b.Call("LateUpdate");
            foreach (Coroutine c in coroutines.ToList()) if (!c.done && c.waitingOn is WaitForEndOfFrame) Resume(c, true);
            coroutines.RemoveAll(c => c.done);
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner && c.root == routine) c.done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add((owner, method, Time.time + time, repeat));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void Resume(Coroutine c, bool endOfFrame)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            object w = c.waitingOn;
            if (w is WaitForEndOfFrame && !endOfFrame) return;
            if (w is WaitForSeconds && Time.time < c.resumeAt) return;
            if (w is Coroutine inner && !inner.done) return;
            if (w is AsyncOperation op && !op.isDone) return;
            Step(c);
        }

        // Runs the coroutine up to its next yield, going into nested enumerators.
        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext()) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
                return;
            }
            c.done = true;
        }
    }
}
