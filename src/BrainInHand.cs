/*
 * Plays a short show-shrink-hide animation of a brain object, using the scale captured in Awake as
 * its full size.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class BrainInHand : MonoBehaviour
{
    private const float DECREASE_DELAY = 0.4f;
    private const float DECREASE_TIME  = 1.2f;
    private const float START_DELAY    = 0.05f;

    [SerializeField]
    private Transform brain;

    private Vector3 scale;

    private void Awake()
    {
        scale = brain.localScale;
    }

    public void Eat()
    {
        // While an earlier animation is still showing the brain, a new call is ignored.
        if (brain.gameObject.activeInHierarchy)
            return;

        // Stops any leftover tween and restores full size before the new sequence starts.
        brain.DOKill();
        brain.localScale = scale;
     
        var sequence = DOTween.Sequence();
        sequence.SetDelay(START_DELAY);
        sequence.AppendCallback(() => brain.gameObject.SetActive(true));
        // After 0.05 s the brain appears, waits 0.4 s, then shrinks over 1.2 s and hides, about
        // 1.65 s in total.
        sequence.Append(brain.DOScale(new Vector3(0, 0), DECREASE_TIME)
            .SetDelay(DECREASE_DELAY)
            .OnComplete(() => brain.gameObject.SetActive(false)));
    }
}
