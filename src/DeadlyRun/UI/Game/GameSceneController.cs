using DeadlyRun.Game;
using DeadlyRun.Game.Players;
using DeadlyRun.Menu.Controllers;
using UnityEngine;
using Utils;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// The race scene's controller: the level it loaded, the race, its screen and the player this device controls.
    /// </summary>
    public class GameSceneController : SingletonMonoBehaviour<GameSceneController>
    {
        [SerializeField] private GameUIView gameUi;

        public string LoadedLevel { get; set; }

        /// <summary>Null until the local player has spawned.</summary>
        public PlayerController LocalPlayer { get; set; }

        /// <summary>Null until the race exists.</summary>
        public Race Race { get; set; }

        /// <summary>The mode the menu chose for this race.</summary>
        public GameMode GameMode => MenuSceneController.Instance.GameMode;

        /// <summary>The race screen.</summary>
        public GameUIView GameUi => gameUi;
    }
}
