/*
 * Shows the exit window by growing it out of the pause button's position and hides it by shrinking
 * it back toward that button. Every tween ignores the time scale, so it still plays while the game
 * is paused.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
    public class ExitWindowFader : GuiFader
    {
        private const float FadeInDuration = 0.1f;
        private const float FadeOutDuration = 0.1f;

        private Transform source;

        public override void FadeIn()
        {
            // The pause button is looked up by name. If it is missing, fade-in returns without
            // touching the window.
            var pauseButton = GameObject.Find("PauseButton");
            if (!pauseButton)
                return;
            source = pauseButton.transform;

            // Stops any fade-out still running, and resetting the scale makes 1 the end value of
            // the From() tween below.
            transform.DOKill();
            transform.localScale = Vector3.one;

            transform
                .DOScale(Vector3.zero, FadeInDuration)
                .From()
                .SetUpdate(true);

            // Starts at the pause button's world position and ends at the window's current
            // position.
            transform
                .DOMove(source.position, FadeInDuration)
                .From()
                .SetUpdate(true);
        }

        public override void FadeOut(Action onFinished = null)
        {
            // Stops any fade-in still running so the tweens do not fight.
            transform.DOKill();

            transform
                .DOScale(Vector3.zero, FadeOutDuration)
                .OnComplete(() => { onFinished?.Invoke(); })
                .SetUpdate(true);

            // The shrink and its callback are already started, so a missing pause button only
            // skips the move.
            var pauseButton = GameObject.Find("PauseButton");
            if (!pauseButton)
                return;
            source = pauseButton.transform;

            transform
                .DOMove(source.position, FadeOutDuration)
                .SetUpdate(true);
        }
    }
}
