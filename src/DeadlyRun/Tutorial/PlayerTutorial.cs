using System.Collections.Generic;
using DeadlyRun.Assets.Source.DeadlyRun.Tutorial;
using DeadlyRun.Core.Players;
using PlayFab.ClientModels;

namespace DeadlyRun.Tutorial
{
    /// <summary>
    /// The player's tutorial progress: the step reached, kept with the race counters in a PlayFabTutorialSave.
    /// </summary>
    public class PlayerTutorial
    {
        /// <summary>The steps in the order they are taught; a new player is at Race.</summary>
        public enum TutorialState
        {
            Race,
            Chest,
            Weaponry,
            Customize,
            Quests,
            Boosters,
            Arena,
            Friends,
            Complete
        }

        private const string Key = "Tutorial";
        private readonly PlayFabTutorialSave save;

        internal PlayerTutorial(Dictionary<string, UserDataRecord> data)
        {
            save = Profile.Read(data, Key, PlayFabTutorialSave.GetDefoultSave());
        }

        public bool IsRaceTutorialComplete => save.State > TutorialState.Race;

        /// <summary>Once the boosters have been taught.</summary>
        public bool ShowBoostersInRace => save.State > TutorialState.Boosters;

        /// <summary>The arena step is reached and not yet done.</summary>
        public bool IsArenaTutorialAvailable => save.State == TutorialState.Arena;

        public void OnRaceTutorialSkip() => Pass(TutorialState.Race);
        public void OnRaceTutorialComplete() => Pass(TutorialState.Race);
        public void OnChestTutorialComplete() => Pass(TutorialState.Chest);
        public void OnWeponryWindowTutorialComplete() => Pass(TutorialState.Weaponry);
        public void OnCustomizeTutorialComplete() => Pass(TutorialState.Customize);
        public void OnQuestsTutorialComplete() => Pass(TutorialState.Quests);
        public void OnBoostersTutorialComplete() => Pass(TutorialState.Boosters);
        public void OnArenaTutorialComplete() => Pass(TutorialState.Arena);
        public void OnFriendsTutorialComplete() => Pass(TutorialState.Friends);

        /// <summary>Moves on to the step after this one, unless already past it.</summary>
        private void Pass(TutorialState step)
        {
            if (save.State <= step)
            {
                save.State = step + 1;
                Profile.Save(Key, save);
            }
        }
    }
}
