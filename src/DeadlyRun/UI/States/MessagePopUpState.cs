using DeadlyRun.PlayFabIntegration.PlayFabMessaging;
using UI.Windows.Messages;

namespace DeadlyRun.UI.States
{
    /// <summary>The message pop-up's state; Message is the message the pop-up shows.</summary>
    public class MessagePopUpState : WindowState
    {
        public static PlayFabMessage Message { get; set; }

        protected override void StartState()
        {
            base.StartState();
            ((MessagePopUpWindow)window).Init(Message);
        }
    }
}
