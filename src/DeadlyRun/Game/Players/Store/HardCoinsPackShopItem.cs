/*
 * A real-money pack of Teeth. GiveToPlayer first loads the player's data from PlayFab and opens
 * the bundles in its inventory. It then credits the wallet with the level-based pack amount and
 * records the matching price string.
 */
using System.Threading.Tasks;
using DeadlyRun.Core.Players;
using DeadlyRun.Data;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.Utils;

namespace DeadlyRun.Game.Players.Store
{
	public class HardCoinsPackShopItem : AppStoreProduct, ICurrencyPack
	{
		private static readonly string[] Prices = { "0.99", "1.99", "4.99", "9.99", "24.99" };

		public override ShopItemType Type
		{
			get { return ShopItemType.CoinsPackHard; }
		}
        
		public override async Task GiveToPlayer()
		{
			var playerData = await PlayFabManager.Instance.GetPlayerData();
			await PlayFabInventory.Instance.LoadAndOpenBundles(playerData.InfoResultPayload.UserInventory);
            
			// Size is 1-based, so Size 3 reads Prices[2], "4.99". A Size outside 1 to 5 throws.
			Profile.Wallet.AddCurrency(Currency, GameValues.AmountOfCurrencyPackForLevel(Profile.Level.Level, Size, Type), Analytics.CurrencyItemType.InApp, Prices[Size - 1]);
		}

		public CurrencyType Currency
		{
			get
			{
				return CurrencyType.Teeth;
			}
		}
	}
}
