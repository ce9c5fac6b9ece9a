using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The tutorial's character.
/// </summary>
public class TutorialHero : MonoBehaviour
{
    /// <summary>
    /// Shrinks the hero away, also while the game is paused, then calls onHidden.
    /// </summary>
    public void Hide(Action onHidden)
    {
        transform.DOScale(Vector3.zero, 0.3f).SetUpdate(true).OnComplete(() => onHidden?.Invoke());
    }
}
