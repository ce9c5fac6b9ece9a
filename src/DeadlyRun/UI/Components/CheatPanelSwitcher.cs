/*
 * Shows or hides a group of cheat objects. The whole switcher is destroyed at startup when the app
 * config turns cheats off.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using DeadlyRun.Core;

namespace DeadlyRun.UI.Components
{
    public class CheatPanelSwitcher : MonoBehaviour
    {
        [SerializeField] [EditorAssigned]
        private List<GameObject> cheats = null;
        
        private bool cheatsOn = false;

        public void Awake()
        {
            if (!AppConfig.CheatsEnabled)
            {
                Destroy(gameObject);
            }
        }

        public void Switch()
        {
            // The state starts off, so the first call shows the cheats and the next one hides
            // them. Null entries in the list are skipped.
            cheatsOn = !cheatsOn;
            foreach (var cheat in cheats)
            {
                cheat?.SetActive(cheatsOn);
            }
        }
    }
}
