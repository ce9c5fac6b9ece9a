using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Utils
{
    /// <summary>
    /// Blocks the player's input on the UI.
    /// </summary>
    public static class InteractiveBlocker
    {
        /// <summary>Makes every active control now in the scene (buttons, toggles, ...) non-interactable.</summary>
        public static void Block()
        {
            foreach (var control in Object.FindObjectsOfType<Selectable>())
            {
                control.interactable = false;
            }
        }
    }
}
