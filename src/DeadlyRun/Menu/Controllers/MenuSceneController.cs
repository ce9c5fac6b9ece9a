using DeadlyRun.Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Players;
using DeadlyRun.Utils;
using UnityEngine;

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

        /// <summary>The menu's zombie, which the customize window dresses; it wears the saved costume once the profile has loaded.</summary>
        public Skeleton Zombie => zombie;

        /// <summary>The choose window's mode buttons: the game mode of the race type, numbered as RaceType numbers it.</summary>
        public void SetGameMode(int raceType)
        {
            var type = (RaceType)raceType;
            GameMode = type == RaceType.Arena ? new ArenaMode() : type == RaceType.Friends ? new FriendsMode() : (GameMode)new RaceMode();
        }

        /// <summary>Dresses the zombie on every profile load, and at once if the profile has already loaded.</summary>
        private void Start()
        {
            Profile.OnLoadComplete += Dress;
            if (Profile.Costume != null)
            {
                Dress();
            }
        }

        private void OnDestroy()
        {
            Profile.OnLoadComplete -= Dress;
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
