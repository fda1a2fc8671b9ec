// Stand-in for DOTween: tweens that really move their value over time, stepped once a frame by
// an engine behaviour (as DOTween's own component does), with delay, loops, sequences and
// callbacks. Easing is linear; paths go point to point.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration, elapsed;
        internal int loops = 1, loopsDone;
        internal bool started, paused, killed, complete;
        public TweenCallback onComplete;
        internal TweenCallback onUpdate, onStart;
        public float timeScale = 1;
        internal Sequence owner;

        internal abstract void Apply(float t);
        internal virtual void Begin() { }
        internal virtual bool TargetGone() { return target is UnityEngine.Object o && !o; }

        // Moves the tween on by dt seconds; true once it has finished.
        internal bool Step(float dt)
        {
            if (killed) return true;
            // Safe mode, as DOTween's: a tween whose target was destroyed is killed, not completed.
            if (TargetGone()) { killed = true; return true; }
            if (paused) return false;
            dt *= timeScale;
            if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; delay = 0; }
            if (!started) { started = true; Begin(); onStart?.Invoke(); }
            elapsed += dt;
            while (true)
            {
                float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
                Apply(t);
                onUpdate?.Invoke();
                if (t < 1) return false;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops) break;
                elapsed -= duration;
                if (duration <= 0) break;
            }
            complete = true;
            killed = true;
            onComplete?.Invoke();
            return true;
        }

        public void Kill() { Kill(false); }

        public void Kill(bool complete)
        {
            if (killed) return;
            if (complete) { Apply(1); killed = true; onComplete?.Invoke(); }
            killed = true;
        }

        public void Pause() { paused = true; }
        public void Play() { paused = false; }
        public bool IsPlaying() { return !paused && !killed; }
    }

    public class Tweener : Tween
    {
        internal Action<float> apply;
        internal Action begin;
        internal override void Apply(float t) { apply(t); }
        internal override void Begin() { begin?.Invoke(); }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> parts = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        float last;
        float lastT;

        public Sequence Append(Tween t) { Insert(duration, t); last = duration - t.duration - t.delay; return this; }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { callbacks.Add((duration, callback)); return this; }
        public Sequence Join(Tween t) { return Insert(last, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Detach(t);
            t.owner = this;
            parts.Add((atPosition, t));
            last = atPosition;
            duration = Math.Max(duration, atPosition + t.delay + t.duration);
            return this;
        }

        internal override bool TargetGone() { return base.TargetGone() || parts.Exists(p => p.tween.TargetGone()); }

        internal override void Apply(float t)
        {
            float now = t * duration, before = lastT * duration;
            lastT = t;
            foreach (var p in parts)
            {
                if (now < p.at || p.tween.complete) continue;
                p.tween.Step(now - Math.Max(p.at, before));
            }
            foreach (var c in callbacks) if (c.at <= now && c.at >= before && !(before > 0 && c.at == before)) c.callback();
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static GameObject engine;

        internal static T Add<T>(T t) where T : Tween
        {
            if (engine == null || !engine) { engine = new GameObject("[DOTween]"); engine.AddComponent<DOTweenEngine>(); }
            running.Add(t);
            return t;
        }

        internal static void Detach(Tween t) { running.Remove(t); }

        internal static void Update(float dt)
        {
            foreach (Tween t in running.ToList()) if (t.Step(dt)) running.Remove(t);
        }

        internal static Tweener Make(object target, float duration, Action begin, Action<float> apply)
        {
            return Add(new Tweener { target = target, duration = duration, begin = begin, apply = apply });
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Make(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 from = Vector2.zero;
            return Make(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in running.Where(t => t.target == target).ToList()) { t.Kill(); n++; }
            return n;
        }
    }

    class DOTweenEngine : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        /// <summary>
        /// Both arguments are ignored, so the target keeps its rotation along a path; DOTween turns
        /// it to look ahead along the path.
        /// </summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection) { return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here; DOTween rounds the position to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Make(tr, duration, () => from = tr.position, t => tr.position = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOMoveY(this Transform tr, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Make(tr, duration, () => from = tr.position.y, t => { Vector3 p = tr.position; p.y = from + (endValue - from) * t; tr.position = p; });
        }

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Make(tr, duration, () => from = tr.localScale, t => tr.localScale = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform tr, float endValue, float duration)
        {
            return tr.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Euler angles are lerped as plain numbers, so 350 to 10 degrees turns 340 degrees the
        /// long way; DOTween's default RotateMode.Fast takes the 20-degree short way.
        /// </summary>
        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Make(tr, duration, () => from = tr.eulerAngles, t => tr.eulerAngles = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOPath(this Transform tr, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            List<Vector3> points = new List<Vector3>();
            return DOTween.Make(tr, duration, () => { points.Clear(); points.Add(tr.position); points.AddRange(path); }, t =>
            {
                // Time is split evenly between segments whatever their lengths: with one path
                // point past the start, points has 3 entries and t 0.5 lands exactly on the middle
                // one. DOTween spreads time by path length, so the speed stays constant.
                float f = t * (points.Count - 1);
                int i = Math.Min((int)f, points.Count - 2);
                tr.position = Vector3.Lerp(points[i], points[i + 1], f - i);
            });
        }

        /// <summary>
        /// Pauses nothing and returns 0; DOTween pauses every tween whose target is the component
        /// and returns how many.
        /// </summary>
        public static int DOPause(this Component c) { int n = 0; return n; }
    }
}
