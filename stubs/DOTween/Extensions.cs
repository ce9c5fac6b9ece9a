// Stand-in for DOTween's chained settings and tween control (DG.Tweening.TweenSettingsExtensions, TweenExtensions).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// DOTween ignores SetDelay and SetLoops on a started or killed tween; here they apply at
        /// any time.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t.SetEase(ease, 1.70158f, 0);

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null) { t.ease = ease; t.curve = null; t.amplitude = amplitude; t.period = period; }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { if (t != null) t.curve = curve; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null) { t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (t != null) t.relative = isRelative; return t; }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.unscaled = isIndependentUpdate; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }

        public static T From<T>(this T t) where T : Tweener { t?.ApplyFrom(); return t; }

        public static Sequence Append(this Sequence s, Tween t) => s?.Add(t, null);

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s?.Add(null, callback);
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) { Debug.LogWarning("DOTween: Kill was called on a null tween"); return; }
            if (t.active) t.DoKill(complete);
        }
    }
}
