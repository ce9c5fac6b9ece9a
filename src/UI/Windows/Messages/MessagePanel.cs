/*
 * One row in a message list. Init fills it from a PlayFabMessage and subscribes to the message's
 * accept and discard events, either of which shrinks and destroys the panel and raises
 * OnDestroyAction. The remove button calls Denial on the message, and clicking the panel stores
 * the message in MessagePopUpState before asking for the pop-up.
 */
using System;
using DeadlyRun.PlayFabIntegration.PlayFabMessaging;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DeadlyRun.Utils;
using DeadlyRun.UI.States;

namespace UI.Windows.Messages
{
    public class MessagePanel : MonoBehaviour
    {
        public event Action<MessagePanel> OnDestroyAction;
        [SerializeField]
        private Text text;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Transform removeButton;
        private PlayFabMessage message;

        public void Init(PlayFabMessage message)
        {
            this.message = message;
            text.text = message.Text;
            removeButton.GetComponent<Button>().onClick.AddListener(Remove);
            (message as IVerifyMessage).OnAccept += DestroyPanel;
            (message as IVerifyMessage).OnDiscard += DestroyPanel;
        }
        
        void DestroyPanel()
        {
            transform.DOScale(Vector3.zero, 0.5f);
            // Destruction waits 1.5 s, past the 0.5 s shrink, while listeners are told at once.
            DOVirtual.DelayedCall(1.5f, () => Destroy(gameObject));
            
            OnDestroyAction?.Invoke(this);
        }
        
        private async void Remove()
        {
            await (message as IVerifyMessage).Denial();
        }

        public void OnClick()
        {
            MessagePopUpState.Message = message;
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.ShowMessagePopUp();
        }

        /// <summary>
        /// Unsubscribes so the message no longer calls into a destroyed panel.
        /// </summary>
        [JetBrains.Annotations.UsedImplicitly]
        void OnDestroy()
        {
            (message as IVerifyMessage).OnAccept -= DestroyPanel;
            (message as IVerifyMessage).OnDiscard -= DestroyPanel;
        }
    }
}
