/*
 * Slides a weaponry panel in and out from the right using the base helpers, and puts it back at
 * its first-seen rest position before each slide-in.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
    public class WeaponryFader : GuiFader
    {
        [SerializeField] [EditorAssigned] private GameObject weaponry;
        private Vector3 weaponryPosition;
        private bool initialized;

        private void Init()
        {
            // Records the rest position once. FadeIn and FadeOut use weaponry unconditionally, so
            // it must be assigned.
            if (weaponry != null)
            {
                weaponryPosition = weaponry.transform.localPosition;
            }

            initialized = true;
        }

        public override void FadeIn()
        {
            if (!initialized)
                Init();

            // Snapping to the rest position first makes SlideFrom end there, even if an earlier
            // slide was cut short.
            weaponry.transform.localPosition = weaponryPosition;

            SlideFrom(weaponry.transform, 1000f);
        }

        public override void FadeOut(Action onFinished = null)
        {
            SlideTo(weaponry.transform, 1000f, onFinished);
        }
    }
}
