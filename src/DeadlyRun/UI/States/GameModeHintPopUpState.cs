using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.Utils;

namespace DeadlyRun.UI.States
{
    /// <summary>
    /// The game mode hint's state: it opens the hint pop-up for the race type last asked for.
    /// </summary>
    public class GameModeHintPopUpState : WindowState
    {
        protected override void StartState()
        {
            base.StartState();
            ((GameModeHintPopUpWindow)window).Init(GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.GameModeHint);
        }
    }
}
