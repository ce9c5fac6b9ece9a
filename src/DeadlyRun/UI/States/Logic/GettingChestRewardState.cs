/*
 * Blocks PlayFab pop-ups while the chest reward screen state is active, and allows them again when
 * the state exits.
 */
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.Utils;
using JetBrains.Annotations;

namespace DeadlyRun.UI.States.Logic
{
    public class GettingChestRewardState : ScreenState
    {
        protected override void StartState()
        {
            // Stays off until OnStateExit sets it back to true.
            GameGlobalMonoBehaviour<PlayFabListeningController>.Instance.CanShowPopUps = false;
        }

        public override void OnStateExit()
        {
            GameGlobalMonoBehaviour<PlayFabListeningController>.Instance.CanShowPopUps = true;
        }
    }
}
