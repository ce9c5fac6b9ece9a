/*
 * Slides one object in from the right and another from the left, and sends them back out the same
 * ways. Either object may be left unassigned. The rest positions are captured on the first FadeIn,
 * and each later FadeIn restores them before sliding, so an interrupted animation cannot shift
 * where the pieces settle.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
    public class SideFader : GuiFader
    {
        /// <summary>
        /// Distances the pieces travel, in local units: the right piece comes from +RightOffset and
        /// the left one from -LeftOffset.
        /// </summary>
        public float LeftOffset = 1000f;
        public float RightOffset = 1000f;

        [SerializeField] [EditorAssigned] private GameObject slideFromLeft;
        [SerializeField] [EditorAssigned] private GameObject slideFromRight;

        private Vector3 rightPosition;
        private Vector3 leftPosition;
        private bool initialized;

        /// <summary>
        /// Runs once, on the first FadeIn, so the rest positions are whatever the pieces had at
        /// that moment.
        /// </summary>
        private void Init()
        {
            if (slideFromRight != null)
            {
                rightPosition = slideFromRight.transform.localPosition;
            }

            if (slideFromLeft != null)
            {
                leftPosition = slideFromLeft.transform.localPosition;
            }

            initialized = true;
        }

        public override void FadeIn()
        {
            if (!initialized)
                Init();
            if (slideFromRight != null)
            {
                slideFromRight.transform.localPosition = rightPosition;
                // With a rest x of 0 and RightOffset 1000, the piece eases from 1000 to 0.
                SlideFrom(slideFromRight.transform, RightOffset);
            }

            if (slideFromLeft != null)
            {
                slideFromLeft.transform.localPosition = leftPosition;
                // The offset is negated so the left piece enters from the left. For example, with
                // LeftOffset 1000 it runs from -1000 to its rest x.
                SlideFrom(slideFromLeft.transform, -LeftOffset);
            }
        }

        public override void FadeOut(Action onFinished = null)
        {
            // Only one slide carries onFinished, so it runs once; both take the same 0.2 s.
            if (slideFromRight != null)
                SlideTo(slideFromRight.transform, RightOffset, slideFromLeft != null ? null : onFinished);

            // Leaves leftwards by LeftOffset. When both pieces exist, this slide is the one that
            // reports completion.
            if (slideFromLeft != null)
                SlideTo(slideFromLeft.transform, -LeftOffset, onFinished);
        }
    }
}
