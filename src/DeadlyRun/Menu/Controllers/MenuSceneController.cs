using DeadlyRun.Game;
using DeadlyRun.Utils;

namespace DeadlyRun.Menu.Controllers
{
    /// <summary>
    /// The menu's choice of race: the game mode, and whether the next race is played locally (the tutorial races).
    /// </summary>
    public class MenuSceneController : GameGlobalMonoBehaviour<MenuSceneController>
    {
        public bool IsLocalGameMode { get; set; }

        public GameMode GameMode { get; set; } = new RaceMode();
    }
}
