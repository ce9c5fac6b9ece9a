using System;
using DeadlyRun.Game.Players.Store;

namespace DeadlyRun.Data
{
    /// <summary>
    /// The game's balance formulas.
    /// </summary>
    public static class GameValues
    {
        private static readonly int[] TeethInPacks = { 10, 22, 60, 130, 350 };

        /// <summary>
        /// Currency in a pack of size 1 to 5: Teeth in hard packs, the same at every level; CoinZ in soft packs,
        /// SoftCoinsPackShopItem's amounts at level 1 and a tenth of that more with each level. Other types throw.
        /// </summary>
        public static int AmountOfCurrencyPackForLevel(int level, int size, ShopItemType type)
        {
            switch (type)
            {
                case ShopItemType.CoinsPackHard:
                    return TeethInPacks[size - 1];
                case ShopItemType.CoinsPackSoft:
                    return SoftCoinsPackShopItem.amountsOfSoft[size - 1] * (9 + level) / 10;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Not a currency pack");
            }
        }

        /// <summary>CoinZ a weapon reroll costs: 50 a level.</summary>
        public static int RerollCost(int level) => 50 * level;
    }
}
