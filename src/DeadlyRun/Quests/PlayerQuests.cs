using System.Collections.Generic;
using DeadlyRun.Core.Players;
using DeadlyRun.PlayFabIntegration;
using PlayFab.ClientModels;

namespace DeadlyRun.Quests
{
    /// <summary>
    /// The race results quests count: races finished, and wins among them.
    /// </summary>
    public class PlayerQuests
    {
        internal PlayerQuests(Dictionary<string, UserDataRecord> data)
        {
            RacesFinished = PlayFabDataTools.GetValue(data, nameof(RacesFinished), 0);
            Wins = PlayFabDataTools.GetValue(data, nameof(Wins), 0);
        }

        public int RacesFinished { get; private set; }
        public int Wins { get; private set; }

        /// <summary>Counts a finished race; place 1 is a win.</summary>
        public void FinishRace(int place)
        {
            Profile.Save(nameof(RacesFinished), ++RacesFinished);
            if (place == 1)
            {
                Profile.Save(nameof(Wins), ++Wins);
            }
        }
    }
}
