/*
 * Slides the chest room's chests and keys in from the right and slides chests, skull and keys out
 * to the right, using the base slide helpers.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Faders
{
    public class ChestRoomFader : GuiFader
    {
        public override void FadeIn()
        {
            SlideFrom(chests.transform, 1000f);
            SlideFrom(keys.transform, 1000f);
            // Resets the keys' scale to 1 on each fade-in.
            keys.transform.localScale = Vector3.one;
        }

        public override void FadeOut(Action onFinished = null)
        {
            SlideTo(chests.transform, 1000f);
            SlideTo(skull.transform, 1000f);
            // All three slides take the same 0.2 s, so only the keys carry onFinished and it runs
            // once.
            SlideTo(keys.transform, 1000f, onFinished);
        }

        [SerializeField] [EditorAssigned] private GameObject chests;
        [SerializeField] [EditorAssigned] private GameObject keys;
        [SerializeField] [EditorAssigned] private GameObject skull;
    }
}
