using System;
using System.Collections.Generic;
using DeadlyRun.Analytics;
using DeadlyRun.Game.Players.Rewards;
using DeadlyRun.Tools;
using PlayFab;
using PlayFab.ClientModels;

namespace DeadlyRun.Core.Players
{
    /// <summary>
    /// The player's exp and level; the exp is saved as the back end's "Experience" statistic.
    /// </summary>
    public class PlayerLevel
    {
        private int exp;

        internal PlayerLevel(int exp)
        {
            this.exp = exp;
        }

        /// <summary>Raised with a fresh ExpInfo after every change, level-ups included.</summary>
        public event Action<ExpInfo> ExpChanged;

        public ExpInfo ExpInfo => new ExpInfo(exp);
        public int Level => ExpInfo.Level;

        /// <summary>Adds exp; each level reached grants its rewards, as the level indicator announced them.</summary>
        public void AddExp(int amount, CurrencyItemType source)
        {
            var before = Level;
            exp += amount;
            An.Grant("Exp", amount, source);
            var statistic = new StatisticUpdate { StatisticName = Profile.ExperienceStatistic, Value = exp };
            PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate> { statistic } },
                null, Profile.LogError);
            for (var level = before + 1; level <= Level; level++)
            {
                RewardHelper.CreateRewardsForGettingTo(level).ForEach(reward => reward.Get());
            }

            ExpChanged?.Invoke(ExpInfo);
        }
    }
}
