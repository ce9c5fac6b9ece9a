/*
 * Runs the pre-race weapon lottery. Init unlocks the owned slots plus one extra slot, which is
 * ad-locked unless additionalSlot is set, gives the balls random weapon images and starts a roll.
 * Roll animates the balls, seeds Unity's random generator from the profile and picks activeSlots +
 * 1 weapons. After RollTime, or an early click, StopRolling reveals them. Rerolls are free or
 * bought, refresh the seed and roll again. StartRace drops the extra pick unless that slot was
 * unlocked, hands the list to the profile and refreshes the seed. In friends mode, lobby events
 * update the Next button or start the race.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.Core.Players;
using DeadlyRun.Data;
using DeadlyRun.Game;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.PlayFabIntegration.Lobby;
using DeadlyRun.Tools;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Windows.Abstract.Menu;
using DeadlyRun.Utils;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class WeaponryWindow : Window
    {
        /// <summary>
        /// Holds the weapons from the last roll, one for each slot index from 0 to activeSlots
        /// inclusive. The last entry belongs to the extra slot.
        /// </summary>
        private readonly List<PlayerItemType> chosen = new List<PlayerItemType>();
        private readonly float RollTime = 1f;
        /// <summary>
        /// Because this is static, an extra slot unlocked through the popup carries over to later
        /// windows until StartRace clears it.
        /// </summary>
        private static bool additionalSlot = false;

        private int activeSlots;

        [SerializeField, EditorAssigned] private List<Rigidbody2D> balls;
        [SerializeField, EditorAssigned] private RerollButton rerollButton;

        private int currentRerollsCount;
        private Tween delayedCall;

        [SerializeField, EditorAssigned] private LotteryForce lottery;
        [SerializeField, EditorAssigned] private Text rerollPrice;
        [SerializeField, EditorAssigned] private List<WeaponSlot> slots;

        /// <summary>
        /// slots must hold at least activeSlots + 1 entries, because index activeSlots is always
        /// used. Clears the local game mode flag that the Weaponry and Arena tutorial sequences set
        /// on start.
        /// </summary>
        public void Init(int activeSlots)
        {
            this.activeSlots = activeSlots;

            MenuSceneController.Instance.IsLocalGameMode = false;
            for (var i = 0; i < activeSlots; i++)
            {
                slots[i].Unlock();
            }
            // Both branches unlock the extra slot. Only when the static flag is unset does it also
            // get ActivateAd.
            if(additionalSlot) {
                slots[activeSlots].Unlock();
            } else {
                slots[activeSlots].Unlock();
                slots[activeSlots].ActivateAd();
            }

            var availableWeapons = Profile.Inventory.CurrentlyAvailableWeapons;
            // These images are for the animation only. Failures are logged per ball, so one bad
            // lookup does not stop the others. These draws happen before Roll reseeds the
            // generator.
            balls.ForEach(ball =>
            {
                try
                {
                    ball.transform.GetChild(0).GetComponent<Image>().sprite =
                        WeaponsInfo.Instance.GetWeaponByType(availableWeapons.RandomElement()).Image;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
            rerollPrice.text = GameValues.RerollCost(Profile.Level.Level).ToString();

            Roll();
            // A guest listens for disconnects from the foreign lobby. The host instead tracks
            // other users joining and leaving its own lobby.
            if (GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.IsPlayWithFriendsState)
            {
                if (!GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.IsPlayWithFriendsHost)
                    PlayFabLobbyController.Instance.Foreign.OnDisconnected += OnDisconnect;
                else
                {
                    PlayFabLobbyController.Instance.Own.OnOtherUserConnected += OnPlayerOtherConnected;
                    PlayFabLobbyController.Instance.Own.OnOtherUserDisconnected += OnPlayerOtherDisconnected;
                }
            }
        }

        /// <summary>
        /// Once more than one player is present, the host's start panel becomes clickable. The
        /// disconnect handler below reverses this when fewer than two remain.
        /// </summary>
        private void OnPlayerOtherConnected(PlayFabFriend friend)
        {
            if(PlayFabLobbyController.Instance.Own.Players.Count > 1) FindObjectOfType<NextButton>()?.ShowStartFriendsPanel(false, true );
        }

        private void OnPlayerOtherDisconnected(PlayFabFriend friend)
        {
            if(PlayFabLobbyController.Instance.Own.Players.Count < 2) FindObjectOfType<NextButton>()?.ShowStartFriendsPanel(false, false);
        }

        /// <summary>
        /// A RaceStart reason sends the guest into the countdown and race instead of leaving. Any
        /// other reason is stored for the popup, and the menu goes back. The popup is queued on
        /// Closed, so it appears after this window closes.
        /// </summary>
        private void OnDisconnect(PlayFabLobby.DisconectReason disconectReason)
        {
            if (disconectReason == PlayFabLobby.DisconectReason.RaceStart)
            {
                ConnectToFriendsRace();
                return;
            }
            DisconnectedFromLobbyPopUpWindow.DisconectReason = disconectReason;
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnBackClicked();
            Closed += () =>
                GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.ShowLobbyDisconectedPopUp();
        }

        private void Roll()
        {
            balls.ForEach(ball => LotteryForce.PushBall(ball, 15, 300));
            rerollButton.HideText();
            lottery.gameObject.SetActive(true);

            // A reroll during a roll replaces its timer.
            delayedCall?.Kill();
            delayedCall = DOVirtual.DelayedCall(RollTime, StopRolling);

            chosen.Clear();
            var availableWeapons = Profile.Inventory.CurrentlyAvailableWeapons;
            // With a fixed seed, reopening the window without a reroll gives the same picks. Only
            // MakeReroll and StartRace refresh the seed.
            Random.seed = Profile.Data.RandomSeed;
            // The bound is inclusive, so this picks activeSlots + 1 weapons: for example, 3 active
            // slots give 4 picks, and the last is for the extra slot.
            for (var i = 0; i <= activeSlots; i++)
            {
                // The integer Range excludes its maximum, so the index is valid. An empty weapon
                // list still fails when indexed.
                var index = UnityEngine.Random.Range(0, availableWeapons.Count);
                chosen.Add(availableWeapons[index]);
            }
        }

        private void StopRolling()
        {
            delayedCall = null;
            // The reroll label depends on whether the current mode makes rerolls free.
            rerollButton.SetText(GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode.RerollsAreFree);
            lottery.gameObject.SetActive(false);
            for (var i = 0; i <= activeSlots; i++)
            {
                // Reveals slots in order with staggered delays of 0.1, 0.3, 0.5 and so on, for i =
                // 0, 1, 2.
                slots[i].Show(WeaponsInfo.Instance.GetWeaponByType(chosen[i]).Image, 0.1f + 0.2f * i);
            }
        }

        [UsedImplicitly]
        public void OnClick()
        {
            // A null timer means the reveal already happened, so later clicks do nothing.
            // Otherwise the wait is cut short and the picks are shown at once.
            if (delayedCall == null)
                return;
            delayedCall.Kill();
            StopRolling();
        }

        [UsedImplicitly]
        public void ShowUnlockWindow()
        {
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.ShowUnlockWeponSlotPopUp();
            // The callback is assigned after the popup is requested. When run, it animates the
            // extra slot and marks it as unlocked for StartRace and later windows.
            UnlockWeaponSlotPopUpState.Action = () =>
            {
                slots[activeSlots].AnimateAdBlock();
                additionalSlot = true;
            }
            ;
        }

        [UsedImplicitly]
        public void Reroll()
        {
            // Free rerolls skip the wallet. Otherwise the reroll happens only if the purchase
            // reports success.
            if (GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode.RerollsAreFree)
            {
                MakeReroll();
            }
            else if (Profile.Wallet.BuyReroll() == Wallet.BuyResult.Successfull)
            {
                MakeReroll();
            }
        }

        private void MakeReroll()
        {
            currentRerollsCount++;
            // Empties every slot, then draws again with a fresh seed.
            slots.ForEach(slot => slot.Reset());
            Profile.Data.RefreshSeed();
            Roll();
        }

        /// <summary>
        /// Only a guest in friends mode leaves the foreign lobby on back, with reason Self. The
        /// host and other modes do nothing here.
        /// </summary>
        public override void OnBackAction()
        {
            if (GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.IsPlayWithFriendsState)
            {
                if (!GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.IsPlayWithFriendsHost)
                {
                    PlayFabLobbyController.Instance.Foreign.Disconect(PlayFabLobby.DisconectReason.Self);
                }
            }
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            // Unsubscribes from both lobbies whatever Init chose. Removing a C# event handler that
            // was never added has no effect.
            if (PlayFabLobbyController.Instance.Foreign != null)
            {
                PlayFabLobbyController.Instance.Foreign.OnDisconnected -= OnDisconnect;
            }
            PlayFabLobbyController.Instance.Own.OnOtherUserConnected -= OnPlayerOtherConnected;
            PlayFabLobbyController.Instance.Own.OnOtherUserDisconnected -= OnPlayerOtherDisconnected;
            delayedCall.Kill();
        }

        /// <summary>
        /// Blocks input and popups and shows the countdown. After 3 seconds it advances the state
        /// machine, re-enables popups and starts the race.
        /// </summary>
        public void ConnectToFriendsRace()
        {
            GameGlobalMonoBehaviour<PlayFabListeningController>.Instance.CanShowPopUps = false;
            FindObjectOfType<NextButton>().ShowCountdownFriendsPanel();
            InteractiveBlocker.Block();
            DOVirtual.DelayedCall(3, () =>
            {
                GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.OnNextClicked();
                GameGlobalMonoBehaviour<PlayFabListeningController>.Instance.CanShowPopUps = true;
                StartRace();
            });
        }

        protected override void InternalNextAction()
        {
            StartRace();
        }

        private void StartRace()
        {
            // If the menu refuses to start, OnNextClickedActionPerformed is reset and chosen is
            // left as it is.
            bool started = GameGlobalMonoBehaviour<MenuFlowController>.Instance.TryToStartRace(true);
            if (!started)
            {
                OnNextClickedActionPerformed = false;
                return;
            }
            // Finishes any running roll, so the slots show the weapons being taken.
            OnClick();
            // Without the extra slot, its pick (the last entry) is dropped: for example, 3 active
            // slots keep 3 of 4 weapons.
            if (!additionalSlot) {
                chosen.RemoveAt(chosen.Count - 1);
            }
            additionalSlot = false;
            Profile.Weapons = chosen;
            // The next lottery then draws from a new seed.
            Profile.Data.RefreshSeed();
            GameGlobalMonoBehaviour<MenuFlowController>.Instance.HideNextButton();
        }

        /// <summary>
        /// The mode checks are independent ifs. In friends mode a guest is passed as client, so its
        /// race button stays hidden, and readiness means more than one lobby player.
        /// </summary>
        public override void UpdateNextButton(NextButton nextButton)
        {
            if (GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode is FriendsMode)
            {
                nextButton.ShowStartFriendsPanel(!GameGlobalMonoBehaviour<MenuFlowController>.Instance.MenuStateMachine.IsPlayWithFriendsHost, (PlayFabLobbyController.Instance.Own.Players.Count > 1 ));
            }
            if (GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode is RaceMode)
            {
                nextButton.ShowRacePanel();
            }
            if (GameGlobalMonoBehaviour<MenuSceneController>.Instance.GameMode is ArenaMode)
            {
                // While the arena tutorial is available, the ticket panel is shown; otherwise the
                // coin panel is shown.
                if (Profile.Tutorial.IsArenaTutorialAvailable)
                {
                    nextButton.ShowArenaForTicketPanel();
                }
                else
                {
                    nextButton.ShowArenaForCoinsPanel();
                }
            }
        }
    }
}
