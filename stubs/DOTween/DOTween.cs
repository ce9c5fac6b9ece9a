// Stand-in for the DOTween tween library (DG.Tweening): entry points, the tween list and its per-frame driver.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            TweenManager.FloatTween(null, getter, setter, endValue, duration);

        public static Sequence Sequence() => TweenManager.Add(new Sequence());
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return TweenManager.FloatTween(null, () => value, v => { value = v; onVirtualUpdate?.Invoke(v); }, to, duration);
        }

        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.duration = delay;
            s.unscaled = ignoreTimeScale;
            return s.Add(null, callback);
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent component;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (component == null)
            {
                if (component is not null) tweens.Clear();
                var go = new GameObject("[DOTween]");
                component = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
            return tween;
        }

        internal static ValueTween<float, FloatOptions> FloatTween(UnityEngine.Object target, DOGetter<float> g, DOSetter<float> s, float end, float d) =>
            Add(new ValueTween<float, FloatOptions>(target, g, s, end, d, (a, b, t) => a + (b - a) * t, (a, b) => a + b));

        internal static ValueTween<Vector3, VectorOptions> VectorTween(UnityEngine.Object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float d,
            Func<Vector3, Vector3, float, Vector3> lerp = null, bool returns = false) =>
            Add(new ValueTween<Vector3, VectorOptions>(target, g, s, end, d, lerp ?? Vector3.LerpUnclamped, (a, b) => a + b, returns));

        internal static ValueTween<Color, ColorOptions> ColorTween(UnityEngine.Object target, DOGetter<Color> g, DOSetter<Color> s, Color end, float d) =>
            Add(new ValueTween<Color, ColorOptions>(target, g, s, end, d, UnityEngine.Color.LerpUnclamped,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a)));

        internal static int ForTarget(UnityEngine.Object target, Func<Tween, bool> action)
        {
            if (target is null) return 0;
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && !t.nested && ReferenceEquals(t.target, target) && action(t)) n++;
            return n;
        }

        internal static void Update(DOTweenComponent caller)
        {
            if (caller != component) return;
            float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.nested) continue;
                float d = t.unscaled ? unscaled : scaled;
                if (d != 0) d *= t.timeScale;
                try { t.Goto(t.elapsed + d, true); }
                catch (Exception e) { t.active = false; Debug.LogWarning("DOTween: a tween callback threw and the tween was killed: " + e); }
            }
            tweens.RemoveAll(t => !t.active || t.nested);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class DOTweenComponent : MonoBehaviour
    {
        private void Update() => TweenManager.Update(this);
    }
}
