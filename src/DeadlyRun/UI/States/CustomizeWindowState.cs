using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI.Windows.Abstract;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    /// <summary>
    /// The menu state of the customize window: it opens the window on the menu's zombie, at its tab.
    /// </summary>
    public class CustomizeWindowState : WindowState
    {
        [SerializeField] private CustomizeWindow.CustomizeTab tab;

        /// <summary>The weapon the customize window shows first when it next opens: the last weapon rewarded.</summary>
        public static PlayerItemType FocusToWeapon { get; set; }

        protected override void StartState()
        {
            base.StartState();
            ((CustomizeWindow)window).Init(MenuSceneController.Instance.Zombie, tab, FocusToWeapon);
        }
    }
}
