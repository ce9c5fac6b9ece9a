// Stand-in for the DOTween tween library (DG.Tweening): tween types, eases, loops and sequences.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub leaves out, so only Restart and
    /// Yoyo can be chosen.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    /// <summary>
    /// DOTween's Ease begins with Unset and lists many more curves, so the numbers behind these
    /// names differ from the library's. In Eval, any value not handled by name, including a cast
    /// number, takes the elastic branch and is computed as InElastic.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InQuart, OutQuart, OutCubic, InOutSine, OutSine, OutExpo, OutBack, OutBounce, InOutBounce, InElastic, OutElastic }

    public abstract class Tween
    {
        public float timeScale = 1f;
        internal UnityEngine.Object target;
        internal float delay, duration, elapsed, amplitude = 1.70158f, period;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool relative, unscaled, started, nested, active = true;
        internal TweenCallback onComplete;

        internal Tween() { }
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1);
        internal virtual void Startup() { }
        internal abstract void Render(float t, bool done, bool callbacks);

        internal void Goto(float time, bool callbacks)
        {
            elapsed = time;
            if (!active) return;
            if (target is not null && target == null) { active = false; return; }
            if (time < delay) return;
            if (!started) { started = true; Startup(); }
            float t = time - delay;
            bool done = t >= FullDuration;
            Render(done ? FullDuration : t, done, callbacks);
            if (done && active) { active = false; if (callbacks) onComplete?.Invoke(); }
        }

        internal bool Complete(bool callbacks)
        {
            if (!active || loops < 0) return false;
            Goto(float.PositiveInfinity, callbacks);
            return true;
        }

        internal void DoKill(bool complete)
        {
            if (complete) Complete(true);
            active = false;
        }

        internal float Eval(float f)
        {
            if (curve != null) return curve.Evaluate(f);
            if (f <= 0) return 0;
            if (f >= 1) return 1;
            float u = 1 - f, a = amplitude, p = period;
            switch (ease)
            {
                case Ease.Linear: return f;
                case Ease.InQuad: return f * f;
                case Ease.OutQuad: return 1 - u * u;
                case Ease.InQuart: return f * f * f * f;
                case Ease.OutQuart: return 1 - u * u * u * u;
                case Ease.OutCubic: return 1 - u * u * u;
                case Ease.InOutSine: return (1 - MathF.Cos(MathF.PI * f)) / 2;
                case Ease.OutSine: return MathF.Sin(MathF.PI * f / 2);
                case Ease.OutExpo: return 1 - MathF.Pow(2, -10 * f);
                case Ease.OutBack: return 1 + u * u * (a * (1 - u) - u);
                case Ease.OutBounce: return Bounce(f);
                case Ease.InOutBounce: return f < 0.5f ? (1 - Bounce(1 - 2 * f)) / 2 : (1 + Bounce(2 * f - 1)) / 2;
                default:
                    if (p <= 0) p = 0.3f;
                    float s = p / 4;
                    if (a < 1) a = 1; else s = p / (2 * MathF.PI) * MathF.Asin(1 / a);
                    return ease == Ease.OutElastic
                        ? a * MathF.Pow(2, -10 * f) * MathF.Sin((f - s) * 2 * MathF.PI / p) + 1
                        : -a * MathF.Pow(2, -10 * u) * MathF.Sin((-u - s) * 2 * MathF.PI / p);
            }
        }

        private static float Bounce(float f)
        {
            const float k = 7.5625f, w = 2.75f;
            if (f < 1 / w) return k * f * f;
            if (f < 2 / w) { f -= 1.5f / w; return k * f * f + 0.75f; }
            if (f < 2.5f / w) { f -= 2.25f / w; return k * f * f + 0.9375f; }
            f -= 2.625f / w;
            return k * f * f + 0.984375f;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
        internal abstract void ApplyFrom();
        internal abstract void Apply(float e);

        internal override void Render(float t, bool done, bool callbacks)
        {
            int i = 0;
            float f = 1;
            if (done) i = Math.Max(loops, 1) - 1;
            else if (duration > 0) { i = (int)(t / duration); f = Math.Clamp((t - i * duration) / duration, 0, 1); }
            if (loopType == LoopType.Yoyo && (i & 1) == 1) f = 1 - f;
            Apply(Eval(f));
        }
    }

    public abstract class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore() { }
    }

    internal sealed class ValueTween<T, TOptions> : TweenerCore<T, T, TOptions> where TOptions : struct
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private readonly bool returns;
        private T start, end;

        internal ValueTween(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, bool returns = false)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.end = end;
            this.duration = duration; this.lerp = lerp; this.add = add; this.returns = returns;
        }

        internal override void Startup()
        {
            start = getter();
            if (returns) end = start;
            else if (relative) end = add(start, end);
        }

        internal override void ApplyFrom()
        {
            if (started || !active) return;
            started = true;
            Startup();
            (start, end) = (end, start);
            setter(start);
        }

        internal override void Apply(float e) => setter(e == 1 ? end : e == 0 ? start : lerp(start, end, e));
    }

    public sealed class Sequence : Tween
    {
        private sealed class Step { public float pos; public Tween tween; public TweenCallback callback; public bool fired; }
        private readonly List<Step> steps = new List<Step>();

        internal Sequence() { }

        internal Sequence Add(Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                if (tween.nested || !tween.active) return this;
                tween.nested = true;
            }
            steps.Add(new Step { pos = duration, tween = tween, callback = callback });
            if (tween != null) duration += tween.delay + tween.FullDuration;
            return this;
        }

        internal override void Render(float t, bool done, bool callbacks)
        {
            for (int i = 0; i < steps.Count && active; i++)
            {
                var s = steps[i];
                if (!done && t < s.pos) break;
                if (s.tween != null) s.tween.Goto(done ? float.PositiveInfinity : t - s.pos, callbacks);
                else if (!s.fired) { s.fired = true; if (callbacks) s.callback?.Invoke(); }
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
}
