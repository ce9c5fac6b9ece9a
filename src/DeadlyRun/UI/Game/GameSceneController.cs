using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DeadlyRun.Menu.Controllers;
using JetBrains.Annotations;
using UnityEngine;
using Utils;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// The race scene's controller: the level it loaded, the race, its screen and the player this device controls.
    /// When the scene starts it sets the race up and counts down; then it sends the players running and hands each
    /// finish to the screen, in finishing order. The local player's finish reaches the profile.
    /// </summary>
    public class GameSceneController : SingletonMonoBehaviour<GameSceneController>
    {
        private const int CountdownSeconds = 3;

        /// <summary>The localization key of the error shown when the game server's connection drops.</summary>
        private const string ConnectionLostKey = "The connection to the game server was lost";

        [SerializeField] private GameUIView gameUi;

        private readonly List<PlayerController> finished = new List<PlayerController>();
        private PlayerController[] players;
        private float startTime;

        public string LoadedLevel { get; set; }

        /// <summary>Null until the local player has spawned.</summary>
        public PlayerController LocalPlayer { get; set; }

        /// <summary>Null until the race exists.</summary>
        public Race Race { get; set; }

        /// <summary>The mode the menu chose for this race.</summary>
        public GameMode GameMode => MenuSceneController.Instance.GameMode;

        /// <summary>The race screen.</summary>
        public GameUIView GameUi => gameUi;

        /// <summary>The race, the scene's players and the local one among them: the one its input controls.</summary>
        protected override void Awake()
        {
            base.Awake();
            LoadedLevel = MenuFlowController.Instance.LoadedLevel;
            Race = Profile.Tutorial.IsRaceTutorialComplete ? new Race() : new TutorialRace();
            players = FindObjectsOfType<PlayerController>();
            LocalPlayer = players.First(p => p.IsControlledByLocalPlayer);
        }

        [UsedImplicitly]
        private void Start()
        {
            // The matchmaking held the game server's messages back when it joined the room.
            PhotonNetwork.isMessageQueueRunning = true;
            StartCoroutine(StartRace());
        }

        /// <summary>
        /// Once the screen has started: the players on the screen, the spawners numbered in order (player i rises
        /// from spawner i) and the local player's activated, then the countdown; at its end the players run.
        /// </summary>
        private IEnumerator StartRace()
        {
            yield return null;
            gameUi.InitUserPlayer(LocalPlayer);
            foreach (var player in players)
            {
                gameUi.AddPlayer(player);
            }

            var spawners = FindObjectsOfType<PlayerSpawner>();
            for (var i = 0; i < spawners.Length; i++)
            {
                spawners[i].SetNumber(i);
            }

            spawners[Array.IndexOf(players, LocalPlayer)].Activate();

            gameUi.StartCountdown(CountdownSeconds);
            yield return new WaitForSeconds(CountdownSeconds);
            startTime = Time.time;
            foreach (var player in players)
            {
                player.HandleCommand(new RunCommand());
            }

            gameUi.SwitchToRaceHud();
        }

        /// <summary>
        /// Hands each player that has just reached FinishState to the screen, with its place and time. The local
        /// player's finish passes the tutorial race, or counts any other race with its place, as leaving it does.
        /// </summary>
        [UsedImplicitly]
        private void Update()
        {
            foreach (var player in players.Where(p => p.CurrentState is FinishState && !finished.Contains(p)).ToList())
            {
                finished.Add(player);
                if (player == LocalPlayer)
                {
                    if (Race is TutorialRace) Profile.Tutorial.OnRaceTutorialComplete();
                    else Profile.Quests.FinishRace(finished.Count);
                }

                gameUi.ShowPlayerFinished(player, finished.Count, TimeSpan.FromSeconds(Time.time - startTime));
            }
        }

        /// <summary>PUN's message when the connection to the game server ends, a failed connection's too.</summary>
        [UsedImplicitly]
        private void OnDisconnectedFromPhoton()
        {
            gameUi.OnErrorOccured(ConnectionLostKey);
        }
    }
}
