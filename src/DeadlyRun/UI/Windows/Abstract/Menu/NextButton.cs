/*
 * Drives the menu's Next button and the mode panel above it. The Show methods swap the plain
 * button for the race-style button plus a race, arena-for-tickets, arena-for-coins or friends
 * panel. Restore brings back the plain button, hides every panel and sets whether clicks count.
 * OnClick, when active, raises the static OnNextClick event and then notifies the menu flow
 * controller and its state machine. The info methods open a game mode hint popup for arena,
 * multiplayer race or friends.
 */
using System;
using DeadlyRun.Analytics;
using DeadlyRun.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract.Menu
{
    public class NextButton : Window
    {
        [SerializeField, EditorAssigned] private GameObject raceButton;
        [SerializeField, EditorAssigned] private GameObject simpleButton;
        [SerializeField, EditorAssigned] private GameObject chains;
        [SerializeField, EditorAssigned] private GameObject inactiveBg;
        [SerializeField, EditorAssigned] private Text nextText;

        [SerializeField, EditorAssigned] private GameObject panel;
        [SerializeField, EditorAssigned] private GameObject raceObject;
        [SerializeField, EditorAssigned] private GameObject arenaForTicketsObject;
        [SerializeField, EditorAssigned] private GameObject friendsObjects;
        [SerializeField, EditorAssigned] private GameObject arenaForCoinsObject;

        /// <summary>
        /// Gates OnClick. Restore sets it, and ShowStartFriendsPanel clears it when there are too
        /// few players.
        /// </summary>
        private bool isActive = true;

        public static event Action OnNextClick;

        public void UpdateText(string text)
        {
			Debug.Log("updating next text");
            nextText.text = L10n.Localize(text);
        }

        /// <summary>
        /// Only turns its own panel on. The other panel objects keep their current state, and
        /// Restore is what hides them.
        /// </summary>
        public void ShowRacePanel()
        {
            raceButton.SetActive(true);
            simpleButton.SetActive(false);
            panel.SetActive(true);
            raceObject.SetActive(true);
        }

        public void ShowArenaForTicketPanel()
        {
            raceButton.SetActive(true);
            simpleButton.SetActive(false);
            panel.SetActive(true);
            arenaForTicketsObject.SetActive(true);
        }
		
        public void ShowArenaForCoinsPanel()
        {
            raceButton.SetActive(true);
            simpleButton.SetActive(false);
            panel.SetActive(true);
            arenaForCoinsObject.SetActive(true);
        }

        /// <summary>
        /// Unlike the other Show methods, this one hides the race and arena panels itself. A client
        /// never sees the race button. With too few players, clicks are ignored: for example,
        /// (false, false) shows the host's race button but leaves OnClick inactive.
        /// </summary>
        public void ShowStartFriendsPanel(bool isClient, bool enoughtPlayers)
        {
            simpleButton.SetActive(false);
            panel.SetActive(true);
            friendsObjects.SetActive(true);

            raceObject.SetActive(false);
            arenaForTicketsObject.SetActive(false);
            arenaForCoinsObject.SetActive(false);

            friendsObjects.GetComponent<FriendsRaceButton>().IsClient = isClient;
            friendsObjects.GetComponent<FriendsRaceButton>().NotEnoughtPlayers = !enoughtPlayers;

            friendsObjects.GetComponent<FriendsRaceButton>().Show();

            raceButton.SetActive(!isClient);

            isActive = enoughtPlayers;
        }

        /// <summary>
        /// Starts the friends countdown without changing isActive or the race button's visibility.
        /// </summary>
        public void ShowCountdownFriendsPanel()
        {
            simpleButton.SetActive(false);
            panel.SetActive(true);
            friendsObjects.SetActive(true);

            raceObject.SetActive(false);
            arenaForTicketsObject.SetActive(false);
            arenaForCoinsObject.SetActive(false);


            friendsObjects.GetComponent<FriendsRaceButton>().StartCountdown();
        }

        private void Animate(Transform tr)
        {
            tr.DOScale(1.3f, 0.15f).SetLoops(2, LoopType.Yoyo);
        }

        /// <summary>
        /// With the default active = true, the inactive background and chains are hidden. Passing
        /// false shows both and blocks clicks. The label is also reset to the localized Next.
        /// </summary>
        public void Restore(bool active = true)
        {
            UpdateText("Next");
            simpleButton.SetActive(true);
            inactiveBg.SetActive(!active);
            chains.SetActive(!active);
            panel.SetActive(false);
            raceObject.SetActive(false);
            arenaForTicketsObject.SetActive(false);
            arenaForCoinsObject.SetActive(false);
            friendsObjects.SetActive(false);
            isActive = active;
        }

        [UsedImplicitly]
        public void OnClick()
        {
            if (!isActive)
                return;
            // Static listeners run first, then the flow controller, then its state machine, in
            // that order.
            OnNextClick?.Invoke();
            var menu = GameGlobalMonoBehaviour<MenuFlowController>.Instance;
            menu.OnNextClicked();
            menu.MenuStateMachine.OnNextClicked();
        }

        [UsedImplicitly]
        public void ShowArenaInfo()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.ShowGameModeHintPopUp(RaceType.Arena);
        }
        [UsedImplicitly]
        public void ShowRaceInfo()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.ShowGameModeHintPopUp(RaceType.Multi);
        }
        [UsedImplicitly]
        public void ShowFriendsInfo()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.ShowGameModeHintPopUp(RaceType.Friends);
        }
    }
}
