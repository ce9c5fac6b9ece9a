/*
 * Slides a list of UI items in from off-screen on start, and later slides them back out and
 * destroys them.
 */
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class SideAppear : MonoBehaviour
{
    public List<Transform> toAppear;
    public bool            FromLeft;
    
    [UsedImplicitly]
    private void Start()
    {
        float delay = 0.1f;
        foreach (var item in toAppear)
        {
            delay += 0.1f;
            // From() makes each item start two screen widths to the side and move into its placed
            // position. Delays step 0.2, 0.3, … s, and SetUpdate(true) keeps the motion going
            // while time scale is zero.
            item.DOBlendableLocalMoveBy(Vector3.right * (FromLeft ? -Screen.width * 2 : Screen.width * 2), 0.5f).SetDelay(delay).SetEase(Ease.OutExpo).From().SetUpdate(true);
        }
    }

    public void Remove()
    {
        float delay = 0.1f;
        var tutorialHero = FindObjectOfType<TutorialHero>();

        tutorialHero?.Hide(() => Destroy(tutorialHero.gameObject));
        tutorialHero?.transform.SetParent(transform.parent, true);
        foreach (var item in toAppear)
        {
            if (item == null) continue;

            // The item is reparented first so it survives this object's destruction at the end and
            // can finish its exit tween before it is destroyed.
            item.SetParent(this.transform.parent, true);
            delay += 0.1f;
            item.DOBlendableLocalMoveBy(Vector3.right * (FromLeft ? -Screen.width * 2 : Screen.width * 2), 0.5f).SetDelay(delay)
                .SetEase(Ease.OutExpo).SetUpdate(true).OnComplete(() => Destroy(item.gameObject));
        }

        Destroy(gameObject);
    }
}
