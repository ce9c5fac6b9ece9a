/*
 * Reward window gated by a rewarded video. It opens with no reward items and a shaking closed
 * chest. Only after an ad reports Finished does it show the plate, build the reward items, open
 * the chest and switch the next button to Claim. The static showed flag records that result and
 * decides both the button label and whether InternalNextAction waits for the reward animation.
 */
using System.Collections.Generic;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using DeadlyRun.Tools.Ads;
using DeadlyRun.UI.States;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Advertisements;
using DG.Tweening;
using DeadlyRun.UI.Faders;

public class RewardForAdvertisingWindow : RewardWindow
{
    [SerializeField]
    private GameObject openedChest;

    [SerializeField]
    private GameObject closedChest;

    [SerializeField]
    private GameObject plate;

    [SerializeField]
    private GameObject hintText;

    private List<Reward> rewards;
    public static bool showed { get; private set; }

    public override void Init(List<Reward> rewards)
    {
        this.rewards = rewards;
        showed = false;

        // Passing null makes the base build an empty list, so no items appear yet; the base also
        // sets the button to Claim, which the next line overrides.
        base.Init(null);

        GameGlobalMonoBehaviour<MenuFlowController>.Instance.UpdateNextButton("Skip");

        openedChest.SetActive(false);
        closedChest.SetActive(true);
        // Shakes the closed chest every 2 s, starting after 1 s.
        InvokeRepeating("ShakeChest", 1, 2);
    }

    void ShakeChest()
    {
        closedChest.transform.DOPunchRotation(new Vector3(0, 0, 10), 1, 10, 1);
    }

    public override void UpdateNextButton(DeadlyRun.UI.Windows.Abstract.Menu.NextButton nextButton)
    {
        nextButton.UpdateText(showed ? "Claim" : "Skip");
    }

    [UsedImplicitly]
    public void WatchAd()
    {
        AdController.Video.Show((result) =>
        {
            // Skipped or failed ads grant nothing.
            if (result == ShowResult.Finished)
            {
                showed = true;    
                plate.gameObject.SetActive(true);

                plate.transform.DOScale(Vector3.zero, 0.5f).From()
                .SetEase(Ease.OutBounce);
                
                base.Init(rewards);

                GameGlobalMonoBehaviour<MenuFlowController>.Instance.UpdateNextButton("Claim");

                openedChest.SetActive(true);
                closedChest.SetActive(false);
                openedChest.GetComponent<RewardFader>().FadeIn();

                hintText.SetActive(false);
            }
        },
        key: "adKey");
    }

    protected override void InternalNextAction()
    {
        if (showed)
        {
            // Unlike the base, the HUD is not blocked here; the trigger fires after the longest
            // reward animation.
            DOVirtual.DelayedCall(AnimateRewards(), () =>
            {
                GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.SetAnimationIsOverTrigger();
            });
        }
        else
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.SetAnimationIsOverTrigger();
        }
    }
}
