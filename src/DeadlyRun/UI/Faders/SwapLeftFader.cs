using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
    public class SwapLeftFader : GuiFader
    {
        public override void FadeIn()
        {
            // Enters from 2000 units right and leaves 2000 units left, so the panel sweeps
            // leftwards; once out it is hidden back at rest, where the next FadeIn ends.
            gameObject.SetActive(true);
            transform.DOLocalMoveX(transform.localPosition.x + 2000f, 0.8f)
                .SetEase(Ease.OutElastic, 0.3f, 0.6f)
                .From();
        }

        public override void FadeOut(Action onFinished = null)
        {
            float position = transform.localPosition.x;
            transform.DOLocalMoveX(position - 2000f, 0.8f)
                .SetEase(Ease.InElastic, 0.4f, 0.8f)
                .OnComplete(() =>
                {
                    transform.DOLocalMoveX(position, 0f);
                    gameObject.SetActive(false);
                    onFinished?.Invoke();
                });
        }
    }
}
