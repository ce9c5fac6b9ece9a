using DeadlyRun.Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Players;
using DeadlyRun.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DeadlyRun.Menu.Controllers
{
    /// <summary>
    /// The menu's choice of race: the game mode, and whether the next race is played locally (the tutorial races).
    /// </summary>
    public class MenuSceneController : GameGlobalMonoBehaviour<MenuSceneController>
    {
        [SerializeField] private Skeleton zombie;

        public bool IsLocalGameMode { get; set; }

        public GameMode GameMode { get; set; } = new RaceMode();

        /// <summary>The loaded menu scene's zombie, which the customize window dresses; it wears the saved costume once the profile has loaded.</summary>
        public Skeleton Zombie => zombie;

        /// <summary>The choose window's mode buttons: the game mode of the race type, numbered as RaceType numbers it.</summary>
        public void SetGameMode(int raceType)
        {
            var type = (RaceType)raceType;
            GameMode = type == RaceType.Arena ? new ArenaMode() : type == RaceType.Friends ? new FriendsMode() : (GameMode)new RaceMode();
        }

        /// <summary>Dresses the zombie on every profile load, and on every load of the menu scene once the profile has loaded.</summary>
        protected override void Init()
        {
            Profile.OnLoadComplete += Dress;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnDestroy()
        {
            Profile.OnLoadComplete -= Dress;
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        /// <summary>The menu scene (scene 0) holds a new zombie each time it loads: that one becomes the menu's zombie.</summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.buildIndex != 0)
            {
                return;
            }

            if (!zombie)
            {
                zombie = FindObjectOfType<Skeleton>();
            }

            if (Profile.Costume != null)
            {
                Dress();
            }
        }

        private void Dress()
        {
            foreach (var id in Profile.Costume.CostumeIds)
            {
                zombie.AttachToSkeleton(ClothesFactory.CreateCloth(id));
            }
        }
    }
}
