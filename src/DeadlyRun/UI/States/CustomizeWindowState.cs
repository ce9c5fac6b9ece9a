using DeadlyRun.Game.Items.PlayerItems;

namespace DeadlyRun.UI.States
{
    /// <summary>
    /// The menu state of the customize window.
    /// </summary>
    public class CustomizeWindowState : ScreenState
    {
        /// <summary>The weapon the customize window shows first when it next opens: the last weapon rewarded.</summary>
        public static PlayerItemType FocusToWeapon { get; set; }
    }
}
