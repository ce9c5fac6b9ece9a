/*
 * A pack of CoinZ that can be obtained in two ways. GiveToPlayer credits a level-based amount
 * computed by GameValues. Buy trades Teeth for coins using fixed tables indexed by Size. The
 * arrays are parallel, with one entry per tier from 1 to 5.
 */
using System.Threading.Tasks;
using DeadlyRun.Core.Players;
using DeadlyRun.Data;
using DeadlyRun.Game.Players.Wallet;

namespace DeadlyRun.Game.Players.Store
{
    public class SoftCoinsPackShopItem : ShopItem, ICurrencyPack
    {
        public static int[] pricesInTeeth    = {  10,   20,   50,   100,   250 };
        public static int[] amountsOfSoft    = { 250,  520, 1350,  2800,  7250 };

        public static string[] softNames = {
            "Mini pack of coinZ!",
            "Small pack of coinZ!",
            "Medium pack of coinZ!",
            "Big pack of coinZ!",
            "Giant pack of coinZ!"
        };

        public CurrencyType Currency
        {
            get
            {
                return CurrencyType.CoinZ ;
            }
        }

        public override ShopItemType Type
        {
            get { return ShopItemType.CoinsPackSoft; }
        }


        public override async Task GiveToPlayer()
        {
			var amount = GameValues.AmountOfCurrencyPackForLevel(Profile.Level.Level, Size, Type);
            Profile.Wallet.AddCurrency(CurrencyType.CoinZ, amount, Analytics.CurrencyItemType.InApp, "_");
        }

        public override void Buy()
        {
            // Size 2 costs 20 Teeth for 520 coins. A Size of 0 or above 5 throws.
            Profile.Wallet.BuyCoinsPack(pricesInTeeth[Size - 1], amountsOfSoft[Size - 1]);
        }
    }
}
