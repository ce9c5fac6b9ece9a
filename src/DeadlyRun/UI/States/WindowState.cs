using DeadlyRun.Controllers;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    /// <summary>
    /// A menu state with a window: entering it opens the window with its back button (as a pop-up when popUp is
    /// set), and leaving it closes the window if it is still open.
    /// </summary>
    public class WindowState : ScreenState
    {
        [SerializeField, EditorAssigned] private Window prefab;
        [SerializeField] private bool popUp;

        /// <summary>The window the state opened last.</summary>
        protected Window window;

        protected override void StartState()
        {
            window = popUp ? UIBuilder.CreatePopUpWithBackButton(prefab) : UIBuilder.CreateWindowWithBackButton(prefab);
        }

        public override void OnStateExit()
        {
            if (window)
            {
                window.Close();
            }
        }
    }
}
