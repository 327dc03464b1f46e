// Stands in for DOTween (DG.Tweening): timed tweens and sequences on simulated time, written from the
// game's calls. Live tweens are ticked each frame by Time.deltaTime from a hidden persistent object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each tween adds itself to DOTween's live list when it is built. The driver's Update advances
    /// every top-level tween by the frame time through Goto, which renders the eased fraction,
    /// fires onComplete when the last loop ends and reports whether it has finished. A Sequence
    /// takes ownership of the tweens put into it, so Tick drops them from the live list, and the
    /// Sequence then drives them from its own Render at their insertion times.
    /// </summary>
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InCubic, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { FastBeyond360 }
    public enum PathType { Linear }
    public enum PathMode { Full3D }

    public abstract class Tween
    {
        internal float delay, duration;
        internal int loops = 1, curLoop;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal bool killed, started, done;
        internal float elapsed;
        internal Sequence owner;
        internal UnityEngine.Object target;

        internal bool TargetGone => !ReferenceEquals(target, null) && target == null;

        // the game never completes a tween it kills
        public void Kill(bool complete = false) { killed = true; }

        // Shows the tween t seconds after it began (delay included); true once every loop has run.
        internal bool Goto(float t)
        {
            if (t < delay) return false;
            if (!started) { started = true; Begin(); }
            t -= delay;
            bool end = duration <= 0 || (loops > 0 && t >= duration * loops);
            int loop = end ? Math.Max(loops, 1) - 1 : (int)(t / duration);
            float local = end ? duration : t - loop * duration;
            if (loop != curLoop) { NewLoop(); curLoop = loop; }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            Render(duration <= 0 ? 1 : Eval(ease, local / duration));
            if (killed) return true;
            if (end && !done) { done = true; DOTween.Call(onComplete); }
            return end;
        }

        internal virtual void Begin() { }
        internal virtual void NewLoop() { }
        internal abstract void Render(float f);

        internal static float Eval(Ease e, float x)
        {
            switch (e)
            {
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return x * (2 - x);
                case Ease.InCubic: return x * x * x;
                case Ease.OutBack: { const float s = 1.70158f; x -= 1; return x * x * ((s + 1) * x + s) + 1; }
                default: return x;
            }
        }
    }

    // A tween of one value: begin captures the start value, apply sets the value at an eased fraction.
    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.begin = begin; this.apply = apply;
            ease = Ease.OutQuad;
            DOTween.Add(this);
        }

        internal override void Begin() => begin();
        internal override void Render(float f) => apply(f);
    }

    public class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback cb; public bool fired; }
        readonly List<Item> items = new List<Item>();

        internal Sequence() { ease = Ease.Linear; DOTween.Add(this); }

        Sequence Put(float at, Tween t, TweenCallback cb)
        {
            if (started || (t != null && (t.owner != null || t.started))) return this; // locked once running
            if (t != null) { t.owner = this; duration = Math.Max(duration, at + t.delay + t.duration * Math.Max(t.loops, 1)); }
            else duration = Math.Max(duration, at);
            int i = items.FindLastIndex(x => x.at <= at) + 1;
            items.Insert(i, new Item { at = at, tween = t, cb = cb });
            return this;
        }

        public Sequence Append(Tween t) => Put(duration, t, null);
        public Sequence Insert(float at, Tween t) => Put(at, t, null);
        public Sequence AppendCallback(TweenCallback cb) => Put(duration, null, cb);
        public Sequence InsertCallback(float at, TweenCallback cb) => Put(at, null, cb);
        public Sequence AppendInterval(float interval) { if (!started) duration += interval; return this; }

        // A new loop first finishes the last one, then replays from the captured start values.
        internal override void NewLoop()
        {
            Render(1);
            foreach (var it in items) { it.fired = false; if (it.tween != null) it.tween.done = false; }
        }

        internal override void Render(float f)
        {
            float p = f * duration;
            foreach (var it in items.ToArray())
            {
                if (killed) return;
                if (p < it.at) continue;
                if (it.cb != null) { if (!it.fired) { it.fired = true; DOTween.Call(it.cb); } }
                else if (!it.tween.killed && !it.tween.done)
                {
                    if (it.tween.TargetGone) it.tween.killed = true;
                    else it.tween.Goto(p - it.at);
                }
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> live = new List<Tween>();
        static Driver driver;

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<Driver>();
            }
            live.Add(t);
        }

        internal static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.Log("[exception] " + e); }
        }

        internal static void Tick(float dt)
        {
            for (int i = 0, n = live.Count; i < n; i++)
            {
                var t = live[i];
                if (t.killed || t.owner != null) continue;
                if (t.TargetGone) { t.killed = true; continue; }
                t.elapsed += dt;
                // a hair of tolerance, so that sums of frame steps reach the times they should
                try { if (t.Goto(t.elapsed + 1e-4f)) t.killed = true; }
                catch (Exception e) { Debug.Log("[exception] " + e); t.killed = true; }
            }
            live.RemoveAll(t => t.killed || t.owner != null);
        }

        // The hidden persistent object whose Update ticks every live tween.
        internal class Driver : MonoBehaviour
        {
            void Update() => Tick(Time.deltaTime);
        }
    }
}
