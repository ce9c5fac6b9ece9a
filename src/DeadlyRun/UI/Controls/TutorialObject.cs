/*
 * Hides tutorial UI on load once the profile marks the race tutorial as complete.
 */
using DeadlyRun.Core.Players;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Controls
{
    public class TutorialObject : MonoBehaviour
    {
        [UsedImplicitly]
        private void Awake()
        {
            if (Profile.Tutorial.IsRaceTutorialComplete)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
