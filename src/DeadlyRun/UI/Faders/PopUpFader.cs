/*
 * Pops a panel up from 300 units below while fading it in, and drops it 300 units while fading it
 * out. It then hides the panel and moves it back to rest.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
    internal class PopUpFader : GuiFader
    {
        /// <summary>
        /// Set only in FadeIn, so FadeOut relies on FadeIn having run first. The object needs a
        /// CanvasGroup.
        /// </summary>
        private CanvasGroup canvasGroup;

        public override void FadeIn()
        {
            gameObject.SetActive(true);

            // From() moves the panel from 300 below its current y up to it over 0.4 s, alongside
            // the alpha fade from 0 to 1.
            transform.DOLocalMoveY(transform.localPosition.y - 300, 0.4f)
                .SetEase(Ease.OutQuart)
                .From();

            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;

            canvasGroup
                .DOFade(1f, 0.4f);
        }

        public override void FadeOut(Action onFinished = null)
        {
            // The starting y is kept so the panel can be put back after it has dropped out of
            // view.
            var position = transform.localPosition.y;
            transform.DOLocalMoveY(transform.localPosition.y - 300, 0.4f)
                .SetEase(Ease.InQuart)
                .OnComplete(() =>
                    {
                        gameObject.SetActive(false);
                        transform.DOLocalMoveY(position, 0f);
                        onFinished?.Invoke();
                    }
                );

            canvasGroup.alpha = 1f;

            canvasGroup
                .DOFade(0f, 0.4f);
        }
    }
}
