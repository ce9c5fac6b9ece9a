using DeadlyRun.Analytics;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// The pop-up that tells what a game mode is: the hint of its race type.
    /// </summary>
    public class GameModeHintPopUpWindow : Window
    {
        [SerializeField, EditorAssigned] private Text hint;

        public void Init(RaceType type)
        {
            hint.text = L10n.Localize(type + "Hint");
        }
    }
}
