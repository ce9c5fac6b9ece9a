using System;
using DeadlyRun.Tools.Ads;
using DeadlyRun.Utils;
using UnityEngine.Advertisements;

namespace DeadlyRun.UI.States
{
    /// <summary>
    /// The pop-up that unlocks the weapon lottery's extra slot for a rewarded ad: entering it shows the ad, a finished
    /// ad runs Action once, and then the menu moves on (AnimationIsOver). With no ad ready, it moves on at once.
    /// </summary>
    public class UnlockWeaponSlotPopUpState : ScreenState
    {
        /// <summary>What a finished ad unlocks; set by the window that opens the pop-up.</summary>
        public static Action Action { get; set; }

        protected override void StartState()
        {
            if (!AdController.Video.IsAvailable)
            {
                GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.SetAnimationIsOverTrigger();
                return;
            }

            AdController.Video.Show(result =>
            {
                if (result == ShowResult.Finished)
                {
                    Action?.Invoke();
                    Action = null;
                }

                GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.SetAnimationIsOverTrigger();
            }, "UnlockWeaponSlot");
        }
    }
}
