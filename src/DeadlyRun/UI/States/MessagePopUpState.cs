using DeadlyRun.PlayFabIntegration.PlayFabMessaging;

namespace DeadlyRun.UI.States
{
    /// <summary>The message pop-up's state; Message is the message the pop-up shows.</summary>
    public class MessagePopUpState : ScreenState
    {
        public static PlayFabMessage Message { get; set; }
    }
}
