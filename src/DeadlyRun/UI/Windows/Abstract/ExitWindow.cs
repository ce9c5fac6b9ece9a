/*
 * Asks whether to quit the current race, showing different text for the tutorial race. For a
 * tutorial race, Exit kills the tutorial triggers and records the skip; for a normal race, it
 * reports the race as finished. It then restores time scale and tells the menu state machine the
 * race is over. Cancel and outside clicks only close the window.
 */
using System;
using System.Linq;
using DeadlyRun.Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Tutorial.Triggers;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Windows.AdCenter;
using DeadlyRun.UI.Windows.MainWindow;
using DeadlyRun.UI.Windows.Store;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class ExitWindow : Window
    {
        [SerializeField]
        private GameObject simpleText;

        [SerializeField]
        private GameObject tutorialText;

        private bool isTutorialRace;

        [UsedImplicitly]
        public override void Awake()
        {
            // Decides the race kind before base.Awake runs; this needs GameSceneController to hold
            // a race.
            isTutorialRace = GameSceneController.Instance.Race is TutorialRace;
            simpleText.SetActive(!isTutorialRace);
            tutorialText.SetActive(isTutorialRace);
            base.Awake();
        }

        [UsedImplicitly]
        public void Cancel()
        {
            Close();
        }

        public override void OnOutsideClick()
        {
            Close();
        }

        [UsedImplicitly]
        public void Exit()
        {
            // Any exception is logged and swallowed; steps after the failing one do not run.
            try
            {
                if (isTutorialRace)
                {
                    FindObjectsOfType<TutorialTrigger>().ToList().ForEach(x => x.Kill());
                    Profile.Tutorial.OnRaceTutorialSkip();
                }
                else
                {
                    Profile.Quests.FinishRace(4);
                }
                // Time scale is reset to 1 so the menu does not inherit a slowed or paused game.
                if (Time.timeScale < 1f)
                {
                    Time.timeScale = 1f;
                }
                MenuFlowController.Instance.MenuStateMachine.OnExitClicked();
                MenuFlowController.Instance.MenuStateMachine.OnRaceComplete();
            }
            catch (Exception ex)
            {
                Debug.LogWarning("Exception while trying to close a race by exit window");
                Debug.LogException(ex);
            }
        }
    }
}
