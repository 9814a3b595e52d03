// Stand-in for DOTween (DG.Tweening): tweens run on the engine's frame loop in scaled time. A tween
// takes its start value on its first frame, reaches its end value after its duration (per loop;
// Yoyo loops go back and forth), then calls OnComplete; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, InOutCubic, OutQuart, OutQuint }

    public enum LoopType { Yoyo = 1 }

    public enum RotateMode { Fast = 0, LocalAxisAdd = 3 }

    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();

        internal readonly Component target;
        readonly float duration;
        readonly Func<Action<float>> setup;
        Action<float> set;
        Ease ease = Ease.OutQuad;
        int loops = 1;
        float elapsed;
        Action onComplete;

        static Tweener() { Engine.AfterUpdate += Step; }

        internal Tweener(Component target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            running.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

        /// <summary>Plays the tween that many times (-1: until killed); Yoyo is the only loop type called.</summary>
        public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; return this; }

        public Tweener OnComplete(Action action) { onComplete = action; return this; }

        static void Step()
        {
            foreach (var t in running.ToArray())
                if (running.Contains(t)) t.Advance(Time.deltaTime);
        }

        void Advance(float dt)
        {
            if (target == null) { running.Remove(this); return; }
            if (set == null) set = setup();
            elapsed += dt;
            if (duration <= 0f || (loops >= 0 && elapsed >= duration * loops)) { Complete(); return; }
            int loop = (int)(elapsed / duration);
            float t = elapsed / duration - loop;
            set(Evaluate(loop % 2 == 1 ? 1f - t : t));
        }

        /// <summary>Ends the tween at its final value and calls OnComplete.</summary>
        internal void Complete()
        {
            running.Remove(this);
            if (set == null) set = setup();
            set(loops % 2 == 0 ? 0f : 1f);
            try { onComplete?.Invoke(); }
            catch (Exception e) { Engine.Report(e); }
        }

        internal static int KillAll(Component target, bool complete)
        {
            var mine = running.FindAll(t => t.target == target);
            foreach (var t in mine)
            {
                if (!running.Contains(t)) continue;
                if (complete && t.loops >= 0) t.Complete();
                else running.Remove(t);
            }
            return mine.Count;
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return Out(t, 2f);
                case Ease.InOutQuad: return InOut(t, 2f);
                case Ease.InCubic: return t * t * t;
                case Ease.InOutCubic: return InOut(t, 3f);
                case Ease.OutQuart: return Out(t, 4f);
                case Ease.OutQuint: return Out(t, 5f);
                default: return t;
            }
        }

        static float Out(float t, float p) { return 1f - Mathf.Pow(1f - t, p); }

        static float InOut(float t, float p)
        {
            return t < 0.5f ? Mathf.Pow(2f * t, p) / 2f : 1f - Mathf.Pow(2f - 2f * t, p) / 2f;
        }
    }
}
