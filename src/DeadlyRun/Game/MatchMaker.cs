/*
 * Puts the local player into a Photon room that fits a race type. It reports the room's level
 * through Done, or an error message through Failed. Make starts InternalMake as a coroutine, which
 * waits for the lobby when online, subscribes the event handlers and calls JoinRoom. It then polls
 * the goodToGo and shouldFail flags that those handlers set. Online, a failed random or named join
 * goes on to create a room, and a failed creation retries JoinRoom after a second until three
 * tries are counted. Price is an immutable pairing of a currency type and an amount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DeadlyRun.Analytics;
using DeadlyRun.Core;
using DeadlyRun.Core.Levels;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Controller;
using DeadlyRun.Network.NetworkApplications;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.PlayFabIntegration.Lobby;
using DeadlyRun.Tools;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;


namespace DeadlyRun.Game
{
    public class MatchMaker
    {
        /// <summary>
        /// strType derives the room property "t" from this value, and random joins only find rooms
        /// whose "t" matches it.
        /// </summary>
        public readonly RaceType raceType;
        /// <summary>
        /// Null means no preference. It is then filled from a random pick (offline, or friends
        /// host) or from the joined room's "l" property.
        /// </summary>
        private string strLevel;
        public List<string> fittingLevels;
        private PhotonNetworkApplication application;

        /// <summary>
        /// One-letter code stored as room property "t" and used as the random-join filter; a
        /// RaceType other than the four handled ones throws ArgumentOutOfRangeException.
        /// </summary>
        private string strType
        {
            get
            {
                switch (raceType)
                {
                    case RaceType.Tutorial:
                        return "p";
                    case RaceType.Multi:
                        return "r";
                    case RaceType.Arena:
                        return "a";
                    case RaceType.Friends:
                        return "f";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public bool Offline { get; set; }
		/// <summary>
		/// Counts online JoinRoom attempts, and EventListenerOnPhotonCreateRoomFailed gives up once
		/// it reaches 3. Nothing resets it, so a reused instance keeps its count.
		/// </summary>
		private int triesCount = 0;
        private string errorMessage = String.Empty;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Action<PhotonNetworkApplication, String> Done = (a, b) => { };

        public event Action<String> Failed = a => { };

        /// <summary>
        /// Offline with no level given, a level is picked at once, so the offline room and Done get
        /// a fixed level.
        /// </summary>
        public MatchMaker(List<string> fittingLevels, RaceType raceType, string strLevel = null, bool offine = false)
        {
            this.fittingLevels = fittingLevels;
            this.raceType = raceType;
            this.strLevel = strLevel;

            if (offine && strLevel == null)
            {
                this.strLevel = fittingLevels.RandomElement();
            }
            Offline = offine;
        }

        /// <summary>
        /// MatchMaker is a plain class, so its coroutine is run through the global Coroutiner.
        /// </summary>
        public void Make()
        {
            global::Utils.Coroutiner.StartGlobalCoroutine(InternalMake());
        }

        /// <summary>
        /// Handlers are added, not replaced, so a second call on the same instance leaves both
        /// pairs subscribed.
        /// </summary>
        internal void Make(Action<PhotonNetworkApplication, string> done, Action<string> fail)
        {
            Done += done;
            Failed += fail;

            Make();
        }

        /// <summary>
        /// Must run after application is created in InternalMake. A failed join by name goes to the
        /// same handler as a failed random join, which creates a new visible room.
        /// </summary>
        private void ListenToEvents()
        {
            application.EventListener.PhotonCreateRoomFailed += EventListenerOnPhotonCreateRoomFailed;
            application.EventListener.PhotonRandomJoinFailed += EventListenerOnPhotonRandomJoinFailed;
            application.EventListener.PhotonJoinRoomFailed += EventListenerOnPhotonRandomJoinFailed;
            application.EventListener.JoinedRoom += EventListenerOnJoinedRoom;
        }

        /// <summary>
        /// Set by the event handlers and polled every frame by InternalMake; if both are set,
        /// failure wins because shouldFail is checked first.
        /// </summary>
        private bool goodToGo;
        private bool shouldFail;

        private IEnumerator InternalMake()
        {
            // Because of this first yield, Make returns before any Photon setting is touched.
            yield return null;
            PhotonNetwork.playerName = PlayFabManager.Instance.PlayFabId;
            PhotonNetwork.offlineMode = Offline;

            application = new PhotonNetworkApplication();
            // realtimeSinceStartup ignores Time.timeScale, so the 30-second lobby timeout runs
            // even while the game is paused.
            var startTime = Time.realtimeSinceStartup;
            if (!Offline)
            {
                while (!PhotonNetwork.insideLobby)
                {
                    yield return null;

                    // On timeout the handlers are not yet subscribed and no join has been
                    // attempted.
                    if (Time.realtimeSinceStartup > startTime + 30)
                    {
                        Failed("It did not happen to enter the lobby.");
                        yield break;
                    }
                }
            }
            ListenToEvents();
            JoinRoom();

            // Ends only when a handler sets goodToGo or shouldFail.
            while (!goodToGo && !shouldFail)
            {
                yield return null;
            }

            if (shouldFail)
            {
                Failed(errorMessage);
                yield break;
            }

            // By now strLevel holds either the preset level or the one read from the joined room.
            Debug.Log($"Level selected by matchMaker: {strLevel}");
            Done(application, strLevel);

        }

        private void JoinRoom()
        {
            Debug.Log("JoinRoom()");

            // Offline takes a single JoinRandomRoom call. A false return fails at once with no
            // retry, and triesCount is left unchanged.
            if (Offline)
            {
                var success = PhotonNetwork.JoinRandomRoom();
                if (!success)
                {
                    errorMessage = "Join to offline room failed.";
                    shouldFail = true;
                }
            }
            else
            {
				// Retries scheduled by EventListenerOnPhotonCreateRoomFailed come back through
				// here and are counted too.
				triesCount++;
				
                var property = new Hashtable();

                var success = false;
                if (raceType == RaceType.Friends)
                {
                    // The host creates the room, and a guest joins the host's room by name.
                    if (MenuFlowController.Instance.MenuStateMachine.IsPlayWithFriendsHost)
                    {
                        // Objects a player instantiated are not removed when that player leaves
                        // the room.
                        PhotonNetwork.autoCleanUpPlayerObjects = false;

                        if (strLevel == null)
                        {
                            strLevel = fittingLevels.RandomElement();
                        }
                        property.Add("l", strLevel);

                        Debug.Log("Creating room for friends.");

                        // The friends room is tagged "r", the code strType gives for Multi, not
                        // the Friends code.
                        property.Add("t", "r");
                        // An open, invisible room can only be reached by name, and the random
                        // name is passed to the lobby for the guests.
                        var options = new RoomOptions
                        {
                            customRoomProperties = property,
                            isOpen = true,
                            isVisible = false,
                            maxPlayers = 4,
                            customRoomPropertiesForLobby = new[] {"t", "l"}
                        };
						// RaceStart is only reached when CreateRoom returned true.
						string roomStr = Tools.Tools.RandomString(16);
                        success = PhotonNetwork.CreateRoom(roomStr, options, TypedLobby.Default);
                        if (!success)
                        {
                            // A false return is treated as a creation failure: it counts toward
                            // the three tries and retries after a second.
                            EventListenerOnPhotonCreateRoomFailed(null);
                        }
                        else
                        {
                            PlayFabLobbyController.Instance.Own.RaceStart(roomStr);
                        }

                    }
                    else
                    {
                        // The return value is ignored here; a failed join arrives as
                        // PhotonJoinRoomFailed and ends in EventListenerOnPhotonRandomJoinFailed.
                        PhotonNetwork.JoinRoom(PlayFabLobbyController.Instance.Foreign.roomName);
                    }
                }
                else
                {
                    // The level filter is only added when a level is set. Otherwise any room with
                    // the right "t" matches, and the level is then read from that room in
                    // EventListenerOnJoinedRoom.
                    if (strLevel != null)
                    {
                        property.Add("l", strLevel);
                    }
                    property.Add("t", strType);
                    // An expectedMaxPlayers of 0 matches rooms of any maximum size.
                    success = PhotonNetwork.JoinRandomRoom(property, 0, MatchmakingMode.FillRoom,
                        TypedLobby.Default,
                        null);
                    if (!success)
                    {
                        // An immediate false return is handled like a "no match" reply, so the
                        // player goes on to create a room.
                        EventListenerOnPhotonRandomJoinFailed(null);
                    }
                }
            }
        }

        /// <summary>
        /// Runs for both joined and created rooms. When strLevel is still null, the level is read
        /// back from the room's "l" property.
        /// </summary>
        private void EventListenerOnJoinedRoom()
        {
            Debug.Log("Joined or created room");
            goodToGo = true;
            if (strLevel == null)
            {
                strLevel = (string) PhotonNetwork.room.customProperties["l"];
            }
            // Stops Photon from dispatching incoming messages, and it stays paused until other
            // code turns it back on.
            PhotonNetwork.isMessageQueueRunning = false;
            // Friends rooms are not stored in the profile.
            if(raceType != RaceType.Friends)
                Profile.Data.LastRoomName = PhotonNetwork.room.name;
        }

        /// <summary>
        /// Also handles a failed join by name. It creates an open, visible four-player room whose
        /// "t" and "l" are exposed to the lobby, so later random joins can filter on them.
        /// </summary>
        private void EventListenerOnPhotonRandomJoinFailed(object[] objects)
        {
            Debug.Log("JoinFailed()");
            PhotonNetwork.autoCleanUpPlayerObjects = false;
            var roomOptions = new RoomOptions
            {
                isOpen = true,
                isVisible = true,
                customRoomPropertiesForLobby = new[] {"t", "l"},
                maxPlayers = 4,
                customRoomProperties = new Hashtable()
            };

            roomOptions.customRoomProperties.Add("t", strType);
            // A random pick here is not stored in strLevel; EventListenerOnJoinedRoom recovers it
            // from the room properties.
            roomOptions.customRoomProperties.Add("l", strLevel ?? fittingLevels.RandomElement());

            // A null name lets the Photon server assign the room name.
            var canCreate = PhotonNetwork.CreateRoom(null, roomOptions, TypedLobby.Default);
            if (!canCreate)
            {
                EventListenerOnPhotonCreateRoomFailed(null);
            }
        }

        /// <summary>
        /// Example: the first online JoinRoom sets triesCount to 1, and two failed creations retry
        /// and bring it to 3. The third failure then sets shouldFail and InternalMake raises
        /// Failed. Below 3, JoinRoom is called again after one second through DOTween.
        /// </summary>
        private void EventListenerOnPhotonCreateRoomFailed(object[] objects)
        {
            Debug.LogWarning("CreateRoomFailed()");

			if (triesCount >= 3)
			{
				errorMessage = "Create Room Failed 3 times in row.";
				Debug.LogError(errorMessage);
                shouldFail = true;
            } else DG.Tweening.DOVirtual.DelayedCall(1f, JoinRoom);
        }
    }
    /// <summary>
    /// Immutable currency and amount pair.
    /// </summary>
    public struct Price
    {
        public readonly Players.Wallet.CurrencyType Currency;
        public readonly int Amount;

        public Price(Game.Players.Wallet.CurrencyType currency, int amount)
        {
            Currency = currency;
            Amount = amount;
        }
    }
}
