using DeadlyRun.UI.Windows.Store;
using DeadlyRun.Utils;

namespace DeadlyRun.UI.States
{
    /// <summary>
    /// The bank's state: it opens the bank on the currency of the last bank click.
    /// </summary>
    public class BankWindowState : WindowState
    {
        protected override void StartState()
        {
            base.StartState();
            ((BankWindow)window).Init(GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.BankCurrency);
        }
    }
}
