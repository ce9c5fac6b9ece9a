using DeadlyRun.Game.Players;
using Utils;

namespace DeadlyRun.UI.Game
{
    /// <summary>
    /// The race scene's controller: the level it loaded and the player this device controls.
    /// </summary>
    public class GameSceneController : SingletonMonoBehaviour<GameSceneController>
    {
        public string LoadedLevel { get; set; }

        /// <summary>Null until the local player has spawned.</summary>
        public PlayerController LocalPlayer { get; set; }
    }
}
