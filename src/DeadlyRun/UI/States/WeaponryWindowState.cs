using DeadlyRun.UI.Windows.Abstract;
using UnityEngine;

namespace DeadlyRun.UI.States
{
    /// <summary>
    /// The weapon lottery's state: it opens the lottery window with the player's active slots.
    /// </summary>
    public class WeaponryWindowState : WindowState
    {
        [SerializeField] private int activeSlots = 2;

        protected override void StartState()
        {
            base.StartState();
            ((WeaponryWindow)window).Init(activeSlots);
        }
    }
}
