/*
 * Fades a CanvasGroup's alpha over the inspector-set Duration. Fading in always starts from 0, and
 * fading out starts from the current alpha and calls back at 0.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
    [RequireComponent(typeof(CanvasGroup))]
    public class AlphaFader : GuiFader
    {
        [UsedImplicitly]
        public void Start()
        {
            // The CanvasGroup is cached in Start, so the fades depend on Start having run.
            cg = GetComponent<CanvasGroup>();
        }

        public override void FadeIn()
        {
            // The getter always returns 0, so each fade-in starts fully transparent even if the
            // panel was visible.
            DOTween.To(() => 0.0f, value => cg.alpha = value, 1, Duration);
        }

        public override void FadeOut(Action onFinished = null)
        {
            DOTween.To(() => cg.alpha, a => cg.alpha = a, 0, Duration).OnComplete(() => onFinished?.Invoke());
        }

        private CanvasGroup cg;

        [SerializeField] [EditorAssigned] private float Duration;
    }
}
