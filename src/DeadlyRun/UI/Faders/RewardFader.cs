using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Faders
{
    /// <summary>
    /// Shows a reward panel by optionally sliding it in from the right and lifting its image up
    /// from below. Hides it by sliding it out, or, without sliding, by waiting a second.
    /// </summary>
    public class RewardFader : GuiFader
    {
        [SerializeField] [EditorAssigned] private bool slide = true;
        [SerializeField] [EditorAssigned] private Image image;

        public override void FadeIn()
        {
            if (slide)
                SlideFrom(transform);
            // The image starts at the panel's local y minus 300 and rises 0.2 s after the slide
            // begins.
            image.transform.DOLocalMoveY(transform.localPosition.y - 300, 0.4f)
                .SetEase(Ease.OutQuart)
                .From()
                .SetDelay(0.2f);
        }

        public override void FadeOut(Action onFinished = null)
        {
            if (slide)
            {
                SlideTo(transform, 1000f, onFinished);
            }
            else
            {
                // Without sliding nothing is animated or hidden, and onFinished simply runs after
                // 1 s.
                DOVirtual.DelayedCall(1f, () => { onFinished?.Invoke(); });
            }
        }
    }
}
