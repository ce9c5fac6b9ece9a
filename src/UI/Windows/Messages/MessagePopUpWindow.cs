using DeadlyRun.PlayFabIntegration.PlayFabMessaging;
using DeadlyRun.UI;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Messages
{
    /// <summary>
    /// The pop-up of a message: its text, and buttons that accept the message or turn it down. Either answer takes
    /// the menu back, closing the pop-up.
    /// </summary>
    public class MessagePopUpWindow : Window
    {
        [SerializeField, EditorAssigned] private Text text;
        private PlayFabMessage message;

        public void Init(PlayFabMessage message)
        {
            this.message = message;
            text.text = message.Text;
        }

        [UsedImplicitly]
        public async void Accept()
        {
            MenuFlowController.Instance.OnBackClicked();
            await (message as IVerifyMessage).Accept();
        }

        [UsedImplicitly]
        public async void Deny()
        {
            MenuFlowController.Instance.OnBackClicked();
            await (message as IVerifyMessage).Denial();
        }
    }
}
