/*
 * Base for UI faders: subclasses implement FadeIn and FadeOut, and may use two horizontal slide
 * helpers. SlideFrom shows an object and eases it into its current x, and SlideTo eases it away,
 * then puts it back and hides it.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
    public abstract class GuiFader : MonoBehaviour
    {
        public abstract void FadeIn();
        public abstract void FadeOut(Action onFinished = null);

        protected void SlideFrom(Transform transform, float delta = 1000f)
        {
            // Kills earlier tweens and activates the object before sliding. With x at 0 and delta
            // 1000, the tween runs from 1000 back to 0 over 0.4 s.
            transform.DOKill();
            transform.gameObject.SetActive(true);
            transform
                .DOLocalMoveX(transform.localPosition.x + delta, 0.4f)
                .SetEase(Ease.OutQuart)
                .From();
        }

        protected void SlideTo(Transform transform, float delta = 1000f, Action onFinished = null)
        {
            // A slide-in still running ends at rest first, so rest is the x restored.
            transform.DOComplete();
            // Kills whatever the completion left so it cannot move the object after x is recorded.
            transform.DOKill();
            float position = transform.localPosition.x;
            // Leaves by delta over 0.2 s. At the end it jumps back to the recorded x, is
            // deactivated and only then calls onFinished, so the next SlideFrom starts from rest.
            transform.DOLocalMoveX(position + delta, 0.2f).SetEase(Ease.InQuart).OnComplete(() =>
                {
                    transform.DOLocalMoveX(position, 0f);
                    transform.gameObject.SetActive(false);
                    onFinished?.Invoke();
                }
            );
        }
    }
}
