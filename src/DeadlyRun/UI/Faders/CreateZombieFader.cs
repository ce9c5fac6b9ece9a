/*
 * Slides the right-hand part of the zombie creation screen in and out and pops the icons in from
 * zero scale with a small random stagger.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
    public class CreateZombieFader : GuiFader
    {
        public override void FadeIn()
        {
            SlideFrom(rightPart.transform, 1000f);
            foreach (var icon in icons)
            {
                // From() uses the current scale as the end value, so the icons are set back to
                // full size first. Otherwise, after a fade-out left them at zero, they would tween
                // from zero to zero.
                icon.transform.localScale = Vector3.one;
                icon.transform
                    .DOScale(Vector3.zero, 0.5f)
                    .From()
                    .SetDelay(UnityEngine.Random.value / 3f)
                    .SetEase(Ease.OutBack);
            }
        }

        public override void FadeOut(Action onFinished = null)
        {
            // onFinished rides on the 0.2 s slide, while the icons shrink to zero over 0.4 s.
            SlideTo(rightPart.transform, 1000f, onFinished);
            foreach (var icon in icons)
                icon.transform.DOScale(Vector3.zero, 0.4f);
        }

        [SerializeField] [EditorAssigned] private GameObject rightPart;
        [SerializeField] [EditorAssigned] private List<GameObject> icons;
    }
}
