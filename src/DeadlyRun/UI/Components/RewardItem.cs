/*
 * Displays one reward in a slot and later animates its collection. Init stores the reward, picks
 * the plate, label and background, and moves the reward's view under viewParent; Animate needs
 * Init first and chooses an animation by reward type. Currency-like rewards fly to an object
 * tagged with the type name, cloth and mode unlocks scale and fade in place, and weapon or ticket
 * rewards open pop-up windows. Animate returns a time in seconds that the caller can use to
 * sequence what follows.
 */
using System;
using DeadlyRun.Controllers;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using DeadlyRun.UI.States;
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    public class RewardItem : MonoBehaviour
    {
        [SerializeField, EditorAssigned]
        private GameObject viewParent;

        [SerializeField, EditorAssigned]
        private GameObject plate;                                

        [SerializeField, EditorAssigned]
        private GameObject chains;

        [SerializeField, EditorAssigned]
        private GameObject simpleBack;

        [SerializeField, EditorAssigned]
        private GameObject premiumBack;

        [SerializeField, EditorAssigned]
        private RewardPanel rewardPopUp;

        [SerializeField, EditorAssigned]
        private WeaponUnlockPanel unlockWeaponPopUp;

        [SerializeField, EditorAssigned]
        private Text amountText;

        [SerializeField, EditorAssigned]
        private float animationDuration;

        [SerializeField, EditorAssigned]
        private float scale;

        [SerializeField, EditorAssigned]
        private AnimationCurve moveCurve;

        [SerializeField, EditorAssigned]
        private AnimationCurve scaleCurve;

        [SerializeField, EditorAssigned]
        private Text bottomLabel;

        [SerializeField, EditorAssigned]
        private AnimationCurve fadeCurve;

        private Reward reward;

        public void Init(Reward reward, bool showBottomText)
        {
            this.reward = reward;

            // The plate is shown for rewards with an amount, but showBottomText hides it again in
            // favour of the bottom label.
            if (reward.HasAmount)
            {
                plate.SetActive(true);
                amountText.text = reward.Amount.ToString();
            }

            if (showBottomText)
            {
                plate.SetActive(false);
                bottomLabel.gameObject.SetActive(true);
                bottomLabel.text = reward.bottomText;
            }
            else
            {
                bottomLabel.gameObject.SetActive(false);
            }

            var premium = false;

            // Only cloth rewards show chains and can use the premium background; every other type
            // gets the simple one.
            if (reward is ClothReward)
            {
                premium = (reward as ClothReward).premium;
                chains.SetActive(true);
            }

            premiumBack.SetActive(premium);
            simpleBack.SetActive(!premium);

            var view = reward.View;

            // worldPositionStays false keeps the view's local position, rotation and scale
            // relative to its new parent.
            view.transform.SetParent(viewParent.transform, false);
        }

        /// <summary>
        /// The returned time counts from the call, delay included; Ticket and Weapon return a fixed
        /// 1, and UnlockWeapon returns whatever the window's Init returns.
        /// </summary>
        public float Animate(float delay)
        {
            switch (reward.Type)
            {
                case RewardType.Coins:
                case RewardType.Teeth:
                case RewardType.Exp:
                case RewardType.Boosters:
                case RewardType.Key:
                {
                    // The goal is looked up by a tag equal to the type name, such as "Coins"; when
                    // no object carries that tag, the item animates in place instead.
                    var goal = GameObject.FindGameObjectWithTag(reward.Type.ToString());

                    if (goal == null)
                    {
                        return InvreaseAnimation(delay);
                    }

                    return FlyToAnimation(goal, delay);
                }
                case RewardType.Clothes:
                case RewardType.UnlockMode:
                    return InvreaseAnimation(delay);
                case RewardType.UnlockWeapon:
                    // The window is created under "ModalWindows" and is given viewParent to
                    // present.
                    var popUp = UIBuilder.CreateWindow<WeaponUnlockPanel>(
                        unlockWeaponPopUp, "ModalWindows");
                
                    return popUp.Init(viewParent);

                case RewardType.Ticket:
                {
                    // The panel gets this item's animation settings and the reward text, the same
                    // set-up as in the Weapon case.
                    var panel = UIBuilder.CreatePopUpWithBackButton<RewardPanel>(rewardPopUp);
                    panel.Init(viewParent,
                        reward.Type,
                        animationDuration,
                        delay,
                        scale,
                        moveCurve,
                        scaleCurve,
                        fadeCurve,
                        reward.bottomText);

                    return 1;
                }

                case RewardType.Weapon:
                {
                    var panel = UIBuilder.CreatePopUpWithBackButton<RewardPanel>(rewardPopUp);
                    panel.Init(viewParent,
                        reward.Type,
                        animationDuration,
                        delay,
                        scale,
                        moveCurve,
                        scaleCurve,
                        fadeCurve,
                        reward.bottomText);

                    var weaponType = (reward as WeaponReward).weaponType;
                    // The weapon type from the WeaponReward cast is stored in the static
                    // CustomizeWindowState.FocusToWeapon.
                    CustomizeWindowState.FocusToWeapon = weaponType;

                    return 1;
                }

                default:
                    // Any reward type not listed above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Fires the chain-unlock trigger after delay, then 0.6 s later fades and scales the view
        /// over half of animationDuration; with delay 0.2 and duration 1 it ends at 0.2 + 0.6 + 0.5
        /// = 1.3, the value returned.
        /// </summary>
        private float InvreaseAnimation(float delay)
        {
            DOVirtual.DelayedCall(delay, () => chains.GetComponent<Animator>().SetTrigger("ChainUnlock"));
            // OnComplete sets alpha to exactly 0 once the fade ends.
            viewParent.GetComponent<CanvasGroup>().DoAlpha(0f, animationDuration / 2)
                .SetEase(Ease.InOutSine)
                .SetDelay(0.6f + delay)
                .OnComplete(() => viewParent.GetComponent<CanvasGroup>().alpha = 0);
            viewParent.transform.DOScale(new Vector3(scale, scale), animationDuration / 2)
                .SetEase(Ease.OutSine)
                .SetDelay(0.6f + delay);

            return 0.6f + delay + animationDuration / 2;
        }

        /// <summary>
        /// Move, scale and fade all start after delay and last animationDuration, each on its own
        /// curve; with delay 0.5 and duration 1 it returns 1.5, and the view is hidden at 1.6.
        /// </summary>
        private float FlyToAnimation(GameObject goal, float delay)
        {
            if (goal == null)
            {
                Debug.Log("no goal for reward!");

                return 0;
            }

            var goalPos = goal.transform.position;

            viewParent.transform.DOMove(goalPos, animationDuration)
                .SetDelay(delay)
                .SetEase(moveCurve);

            viewParent.transform.DOScale(new Vector3(scale, scale), animationDuration)
                .SetDelay(delay)
                .SetEase(scaleCurve);

            viewParent.GetComponent<CanvasGroup>().DoAlpha(0f, animationDuration)
                .SetEase(fadeCurve)
                .SetDelay(delay);

            DOVirtual.DelayedCall(animationDuration + delay + 0.1f,
                () => viewParent.gameObject.SetActive(false));

            return animationDuration + delay;
        }
    }
}
