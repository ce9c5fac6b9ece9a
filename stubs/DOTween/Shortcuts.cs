// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and the UI module ShortcutExtensions46).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            TweenManager.VectorTween(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            TweenManager.VectorTween(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            TweenManager.FloatTween(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            TweenManager.FloatTween(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd) return Blend(t, endValue, duration, d => t.localRotation = t.localRotation * Quaternion.Euler(d));
            if (mode == RotateMode.WorldAxisAdd) return Blend(t, endValue, duration, d => t.rotation = Quaternion.Euler(d) * t.rotation);
            // Fast and every mode other than the two axis-add ones lerp the Euler angles component
            // by component here, so a turn can go the long way round: from 350 to 10 degrees it
            // passes 180. DOTween's Fast takes the shortest way.
            return TweenManager.VectorTween(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration) =>
            Blend(t, byValue, duration, d => t.localPosition = t.localPosition + d);

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Wobble(t, () => t.localScale, v => t.localScale = v, duration, Punch(punch, vibrato, elasticity));

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, which rounds the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) =>
            Wobble(t, () => t.localPosition, v => t.localPosition = v, duration, Punch(punch, vibrato, elasticity));

        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Turn(t, duration, Punch(punch, vibrato, elasticity));

        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            Turn(t, duration, Shake(strength, duration, vibrato, randomness, fadeOut));

        public static int DOKill(this Component target, bool complete = false) =>
            TweenManager.ForTarget(target, tw => { tw.DoKill(complete); return true; });

        public static int DOComplete(this Component target, bool withCallbacks = false) =>
            TweenManager.ForTarget(target, tw => tw.Complete(withCallbacks));

        private static Tweener Blend(Transform t, Vector3 by, float duration, Action<Vector3> addDelta)
        {
            var applied = Vector3.zero;
            return TweenManager.VectorTween(t, () => applied, v => { addDelta(v - applied); applied = v; }, by, duration);
        }

        private static Tweener Wobble(Transform t, Core.DOGetter<Vector3> g, Core.DOSetter<Vector3> s, float duration, Func<float, Vector3> offset) =>
            TweenManager.VectorTween(t, g, s, Vector3.zero, duration, (a, _, f) => a + offset(f), true);

        private static Tweener Turn(Transform t, float duration, Func<float, Vector3> offset)
        {
            var rest = Quaternion.identity;
            return Wobble(t, () => { rest = t.localRotation; return Vector3.zero; }, v => t.localRotation = v == Vector3.zero ? rest : rest * Quaternion.Euler(v), duration, offset);
        }

        private static Func<float, Vector3> Punch(Vector3 punch, int vibrato, float elasticity)
        {
            int n = Math.Max(vibrato, 1);
            return f =>
            {
                float x = Math.Clamp(f, 0, 1) * n, s = MathF.Sin(MathF.PI * x) * (1 - MathF.Floor(x) / n);
                return punch * (s < 0 ? s * elasticity : s);
            };
        }

        /// <summary>
        /// In this stub the shake only alternates along the strength vector, with randomness
        /// shrinking the size of each step. DOTween also varies the direction of each step.
        /// </summary>
        private static Func<float, Vector3> Shake(Vector3 strength, float duration, int vibrato, float randomness, bool fadeOut)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 1];
            for (int k = 1; k < n; k++)
                points[k] = strength * ((k % 2 == 0 ? -1 : 1) * UnityEngine.Random.Range(1 - Math.Clamp(randomness / 180, 0, 1), 1) * (fadeOut ? 1 - (float)k / n : 1));
            return f =>
            {
                float x = Math.Clamp(f, 0, 1) * n;
                int k = Math.Min((int)x, n - 1);
                return Vector3.LerpUnclamped(points[k], points[k + 1], x - k);
            };
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            TweenManager.ColorTween(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            TweenManager.FloatTween(target, () => target.alpha, a => target.alpha = a, endValue, duration);
    }
}
