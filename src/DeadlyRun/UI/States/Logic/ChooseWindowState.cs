/*
 * Allows PlayFab pop-ups again when the choose-window screen state starts.
 */
using DeadlyRun.Utils;
using JetBrains.Annotations;
using DeadlyRun.PlayFabIntegration;

namespace DeadlyRun.UI.States.Logic
{
    public class ChooseWindowState : ScreenState
    {
        protected override void StartState()
        {
            GameGlobalMonoBehaviour<PlayFabListeningController>.Instance.CanShowPopUps = true;
        }
    }
}
