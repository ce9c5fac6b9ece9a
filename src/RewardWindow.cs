/*
 * Shows a list of rewards as animated RewardItem children, grants them on request and drives the
 * menu's next step. Init spawns one item per reward, and GetRewards calls Get on each stored
 * reward. InternalNextAction blocks the HUD, plays the staggered item animations and, once the
 * longest has finished, fires the animation-over trigger; the HUD is unblocked when the window
 * closes.
 */
using System;
using System.Collections.Generic;
using DeadlyRun;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using DeadlyRun.Utils;
using DG.Tweening;
using UnityEngine;
using DeadlyRun.UI.Components;

public class RewardWindow : DeadlyRun.UI.Window
{
    /// <summary>
    /// Starts with an empty handler so invoking it never needs a null check.
    /// </summary>
    public event Action ImageClicked = () => { };

    [SerializeField]
    [JetBrains.Annotations.EditorAssigned]
    private Transform rewardsParent;

    [SerializeField]
    [JetBrains.Annotations.EditorAssigned]
    protected RewardItem rewardPrefab;

    private List<Reward> rewards;

    /// <summary>
    /// Filled by Init and never cleared here, so every Init call adds to it.
    /// </summary>
    private readonly List<RewardItem> rewardItems = new List<RewardItem>();

    public virtual void Init(List<Reward> rewards)
    {
        GameGlobalMonoBehaviour<MenuFlowController>.Instance.UpdateNextButton("Claim");

        Debug.Log($"Init chest with: {rewards.AsString()}");
        if(rewards == null)
        {
            rewards = new List<Reward>();
        }

        this.rewards = rewards;
        rewards.ForEach(reward =>
        {
            var rewardItem = Instantiate(rewardPrefab);

            rewardItem.transform.SetParent(rewardsParent);
            rewardItem.transform.localScale = Vector3.one;
            rewardItems.Add(rewardItem);
            
            var basePos = rewardItem.transform.localPosition;
            // Rebuilding from x and y zeroes z.
            rewardItem.transform.localPosition = new Vector3(basePos.x, basePos.y);

            rewardItem.Init(reward, showBottomText: false);

            // Each item pops in from zero over 0.5 s after a random delay of up to 1/3 s.
            rewardItem.transform.DOScale(Vector3.zero, 0.5f).From()
                        .SetDelay(UnityEngine.Random.value/3)
                        .SetEase(Ease.OutBack);
        });
    }

    [JetBrains.Annotations.UsedImplicitly]
    public void OnImageClicked()
    {
        ImageClicked();
    }

    public void GetRewards()
    {
        rewards.ForEach(reward => reward.Get());
    }

    public float AnimateRewards()
    {
        // Delays step by 0.15 s per item, so three items start at 0.15, 0.30 and 0.45 s. The
        // result is the largest value returned by Animate, or 0 when there are no items.
        float basedelay = 0.0f;
        float maxDuration = 0.0f;
        foreach (var rewardItem in rewardItems)
        {
            basedelay += 0.15f;
            maxDuration = Mathf.Max(rewardItem.Animate(basedelay), maxDuration);
        }

        return maxDuration;
    }

    protected override void InternalNextAction()
    {
        GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.BlockHud();
        Closed += () => GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.UnblockHud();

        float duration = AnimateRewards();
        DOVirtual.DelayedCall(duration, () => 
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.SetAnimationIsOverTrigger();
        });
    }

    public override void UpdateNextButton(DeadlyRun.UI.Windows.Abstract.Menu.NextButton nextButton)
    {
        nextButton.UpdateText("Claim");
    }
}
