using System.Collections.Generic;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Players.Wallet;

namespace DeadlyRun.Game.Players.Rewards
{
    /// <summary>
    /// The rewards for reaching a level.
    /// </summary>
    public static class RewardHelper
    {
        /// <summary>The weapons unlocked on reaching a level.</summary>
        private static readonly Dictionary<int, PlayerItemType> Weapons = new Dictionary<int, PlayerItemType>
        {
            { 3, PlayerItemType.Tobasco },
            { 5, PlayerItemType.Disco }
        };

        /// <summary>
        /// 50 coins a level (level 4 gives 200); a key on even levels; on every third level two boosters, the kind
        /// going round BoosterType; on every fifth level 5 teeth; and the level's weapon, if it has one.
        /// </summary>
        public static IEnumerable<Reward> CreateRewardsForGettingTo(int level)
        {
            const Analytics.CurrencyItemType source = Analytics.CurrencyItemType.LevelUp;
            yield return new CurrencyReward(CurrencyType.CoinZ, 50 * level, source);
            if (level % 2 == 0)
            {
                yield return new KeyReward(1, source);
            }

            if (level % 3 == 0)
            {
                yield return new BoosterReward((BoosterType) (level / 3 % 4), 2, source);
            }

            if (level % 5 == 0)
            {
                yield return new CurrencyReward(CurrencyType.Teeth, 5, source);
            }

            if (Weapons.TryGetValue(level, out var weapon))
            {
                yield return new WeaponReward(weapon, source);
            }
        }
    }
}
