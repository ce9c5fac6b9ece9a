/*
 * Keeps the player's booster counts per type, read from the profile's "Boosters" user data record
 * and saved back whole after each grant, which analytics also records.
 */
using System.Collections.Generic;
using DeadlyRun.Analytics;
using PlayFab.ClientModels;

namespace DeadlyRun.Core.Players.Boosters
{
    /// <summary>
    /// The player's booster potions.
    /// </summary>
    public class Chest
    {
        private const string Key = "Boosters";
        private readonly Dictionary<BoosterType, int> boosters;

        internal Chest(Dictionary<string, UserDataRecord> data)
        {
            boosters = Profile.Read(data, Key, new Dictionary<BoosterType, int>());
        }

        /// <summary>How many boosters of the type the player has.</summary>
        public int this[BoosterType type] => boosters.GetValueOrDefault(type);

        public void AddBooster(BoosterType type, int amount, CurrencyItemType source)
        {
            // An absent type counts as zero, so granting 3 of one never given stores 3.
            boosters[type] = this[type] + amount;
            An.Grant(type.ToString(), amount, source);
            Profile.Save(Key, boosters);
        }
    }
}
