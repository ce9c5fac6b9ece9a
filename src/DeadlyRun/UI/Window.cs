using System;
using DeadlyRun.UI.Faders;
using DeadlyRun.UI.Windows.Abstract.Menu;
using UnityEngine;

namespace DeadlyRun.UI
{
    /// <summary>
    /// A menu window or pop-up. Show opens it with its GuiFader's FadeIn, when it has one, and makes it the menu's
    /// current window; Close plays the fader's FadeOut and then destroys it.
    /// </summary>
    public class Window : MonoBehaviour
    {
        /// <summary>Set once Close has started.</summary>
        protected internal bool isClosing;

        /// <summary>Raised when Close starts.</summary>
        public event Action Closing;

        /// <summary>Raised when the window has finished closing, just before its object is destroyed.</summary>
        public event Action Closed;

        /// <summary>Whether the last next action ran; a window clears it when its action could not.</summary>
        public bool OnNextClickedActionPerformed { get; protected set; } = true;

        public virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        public void Show()
        {
            gameObject.SetActive(true);
            var fader = GetComponent<GuiFader>();
            if (fader)
            {
                fader.FadeIn();
            }

            MenuFlowController.Instance?.Open(this);
        }

        /// <summary>
        /// Closes once: Closing at once, then after the fader's FadeOut BeforeDestroy, Closed and the object's
        /// destruction. The window opened before it becomes current again.
        /// </summary>
        public void Close()
        {
            if (isClosing)
            {
                return;
            }

            isClosing = true;
            Closing?.Invoke();
            MenuFlowController.Instance?.UpdateNextButton();
            var fader = GetComponent<GuiFader>();
            if (fader)
            {
                fader.FadeOut(Finish);
            }
            else
            {
                Finish();
            }
        }

        /// <summary>The window's part of a click on Next.</summary>
        public void NextAction()
        {
            OnNextClickedActionPerformed = true;
            InternalNextAction();
        }

        protected virtual void InternalNextAction()
        {
        }

        /// <summary>Runs when the player goes back from this window, before it closes.</summary>
        public virtual void OnBackAction()
        {
        }

        /// <summary>Sets up the shared Next button while this window is current: by default the plain button.</summary>
        public virtual void UpdateNextButton(NextButton nextButton)
        {
            nextButton.Restore();
        }

        /// <summary>A click on the dimmed background: by default the menu goes back.</summary>
        public virtual void OnOutsideClick()
        {
            MenuFlowController.Instance?.OnBackClicked();
        }

        protected virtual void BeforeDestroy()
        {
        }

        private void Finish()
        {
            BeforeDestroy();
            Closed?.Invoke();
            Destroy(gameObject);
        }
    }
}
