/*
 * Shows an error message and soft-resets the app after ten seconds unless the player exits first.
 * Outside clicks are ignored, so the window is left only through Exit or the timer.
 */
using System;
using DeadlyRun.Tools;
using DeadlyRun.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class ErrorWindow : Window
    {
        [SerializeField]
        private Text messageText;

        public string message = string.Empty;

        protected override void Start()
        {
            base.Start();
            // An empty message leaves the prefab's text in place.
            if (message != string.Empty)
            {
                messageText.SetLocalizedText(message);
            }
            DOVirtual.DelayedCall(10f, () =>
            {
                // This Unity object check skips the reset if the window was destroyed before the
                // 10 s delay ended.
                if(this)
                    AppController.SoftReset();
            });
        }

        public override void OnOutsideClick()
        {
            
        }

        public void Exit()
        {
            try
            {
                // Restores normal time before leaving in case the game was slowed or paused.
                if (Time.timeScale < 0.99f)
                {
                    Time.timeScale = 1f;
                }
                MenuFlowController.Instance.MenuStateMachine.OnExitClicked();
                MenuFlowController.Instance.MenuStateMachine.OnRaceComplete();
                MenuFlowController.Instance.MenuStateMachine.ResetReturnToLevelSelection();
                // Close is reached only if none of the three state machine calls throws.
                Close();
            }
            catch (Exception ex)
            {
                Debug.LogWarning("Exception while trying to close a race by exit window");
                Debug.LogException(ex);
            }
        }
    }
}
