/*
 * Exercises the shop: buying currency packs through the bank window, what soft and hard coin packs
 * give, dollar prices, refused purchases and pack amounts by level. Bank builds a BankWindow with
 * its private fields set by reflection. Buy clicks one pack button and returns that button's
 * label, so a test can check both the price shown and the balances that follow. Every test reads
 * and changes the Profile that PlayerTest provides.
 */
using System.Linq;
using System.Threading.Tasks;
using Billing;
using DeadlyRun.Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Wallet;
using DeadlyRun.Data;
using DeadlyRun.Game.Players.Store;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.UI.Windows.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    public class ShopTests : PlayerTest
    {
        private static int Balance(CurrencyType type) => Profile.Wallet[type];

        /// <summary>
        /// Every grant in these tests is tagged InApp with "_" as its source string.
        /// </summary>
        private static void Give(CurrencyType type, int amount) =>
            Profile.Wallet.AddCurrency(type, amount, CurrencyItemType.InApp, "_");

        /// <summary>
        /// The packs field is set to the window's own transform, so pack buttons made by Init
        /// become the window's children. The prefab is a Button on a GameObject that also carries a
        /// Text, so each pack's label can be read from its button.
        /// </summary>
        internal static BankWindow Bank()
        {
            var bank = Make<BankWindow>();
            return Set(Set(bank, "packs", bank.transform), "packPrefab", new GameObject("Pack", typeof(Text)).AddComponent<Button>());
        }

        private static string Buy(CurrencyType currency, int size)
        {
            var bank = Bank();
            bank.Init(currency);
            // Size is 1-based: size 2 takes the second Button among the window's children.
            var pack = bank.GetComponentsInChildren<Button>()[size - 1];
            pack.onClick.Invoke();
            return pack.GetComponent<Text>().text;
        }

        [Fact]
        public void BankPacksShowTheirPricesAndSellOnlyWhenPaid()
        {
            // The sums work out as follows. The first size-2 coin pack costs 20 of the 25 Teeth.
            // The second one is refused, because only 5 are left. The assertion of 0 coins implies
            // that the first pack lifted 7480 to exactly 8000, which is the ticket pack's price.
            // The Teeth pack is priced in dollars and nothing pays for it, so Teeth stay at 5.
            Give(CurrencyType.Teeth, 25);
            Give(CurrencyType.CoinZ, 7480);
            var prices = new[] { Buy(CurrencyType.CoinZ, 2), Buy(CurrencyType.CoinZ, 2), Buy(CurrencyType.Tickets, 4), Buy(CurrencyType.Teeth, 3) };
            Assert.Equal(new[] { "20 Teeth", "20 Teeth", "8000 Coins", "$5" }, prices);
            Assert.Equal((5, 0, 10), (Balance(CurrencyType.Teeth), Balance(CurrencyType.CoinZ), Balance(CurrencyType.Tickets)));
        }

        [Fact]
        public async Task SoftCoinsPackGivesTheLevelsAmount()
        {
            // 300 experience raises the level, and the soft pack amount scales with level. A
            // size-2 pack then gives 874 coins.
            Profile.Level.AddExp(300, CurrencyItemType.Tutorial);
            await new SoftCoinsPackShopItem { Size = 2 }.GiveToPlayer();
            Assert.Equal(874, Balance(CurrencyType.CoinZ));
        }

        [Fact]
        public async Task HardCoinsPackIsGivenOnlyWhenPaidAndOpensItsBundle()
        {
            var pack = new HardCoinsPackShopItem { Size = 3 };
            // Only one payment is queued, so the second Buy gives nothing. Teeth end at 60, which
            // is the size-3 hard amount in the table below.
            AppStore.PayNextPurchase(pack.ProductId);
            pack.Buy();
            pack.Buy();

            Assert.Equal(60, Balance(CurrencyType.Teeth));
            Assert.Contains("Opened bundle CoinsPackHard3", Engine.Logs);
            // The bundle is opened rather than left in the PlayFab inventory. Reload then shows
            // that the 60 Teeth persist.
            Assert.Empty((await PlayFabManager.Instance.GetPlayerData()).InfoResultPayload.UserInventory);
            await Reload();
            Assert.Equal(60, Balance(CurrencyType.Teeth));
        }

        [Fact]
        public void DollarPriceIsWholeDollarsOfHardPacks()
        {
            // Hard pack sizes 1 to 5 cost 1, 2, 5, 10 and 25 dollars. Soft packs have no dollar
            // price.
            var prices = Enumerable.Range(1, 5).Select(size => new HardCoinsPackShopItem { Size = size }.DollarPrice);
            Assert.Equal(new[] { 1, 2, 5, 10, 25 }, prices);
            Assert.Equal(0, new SoftCoinsPackShopItem { Size = 3 }.DollarPrice);
        }

        [Fact]
        public void PurchasesThePlayerCantAffordChangeNothing()
        {
            Give(CurrencyType.CoinZ, 40);
            // Cloth 3 is unblocked but unaffordable, which gives NotEnoughCurrency. Cloth 2 stays
            // blocked, which gives NotAvailable.
            Profile.Inventory.UnblockCloth(Cloth(3).Model);

            new TicketsPackShopItem { Size = 1 }.Buy();
            Assert.Equal(Wallet.BuyResult.NotEnoughCurrency, Profile.Wallet.BuyReroll());
            Assert.Equal(ItemBoughtResult.NotEnoughCurrency, Profile.Wallet.BuyCloth(3));
            Assert.Equal(ItemBoughtResult.NotAvailable, Profile.Wallet.BuyCloth(2));

            Assert.Equal((40, 0, 0), (Balance(CurrencyType.CoinZ), Balance(CurrencyType.Teeth), Balance(CurrencyType.Tickets)));
            Assert.False(Cloth(3).Model.IsPurchased);
            // A reroll is refused at 40 coins and succeeds at 50, leaving 0, so it costs 50.
            Give(CurrencyType.CoinZ, 10);
            Assert.Equal(Wallet.BuyResult.Successfull, Profile.Wallet.BuyReroll());
            Assert.Equal(0, Balance(CurrencyType.CoinZ));
        }

        [Fact]
        public void PackAmountsGrowWithSizeAndSoftOnesWithLevel()
        {
            // Collects the pack amounts for sizes 1 to 5 at one level.
            int[] Amounts(int level, ShopItemType type) =>
                Enumerable.Range(1, 5).Select(size => GameValues.AmountOfCurrencyPackForLevel(level, size, type)).ToArray();

            // Hard amounts are the same at levels 1 and 11. Soft amounts at level 11 are double
            // those at level 1.
            Assert.Equal(new[] { 10, 22, 60, 130, 350 }, Amounts(1, ShopItemType.CoinsPackHard));
            Assert.Equal(new[] { 10, 22, 60, 130, 350 }, Amounts(11, ShopItemType.CoinsPackHard));
            Assert.Equal(SoftCoinsPackShopItem.amountsOfSoft, Amounts(1, ShopItemType.CoinsPackSoft));
            Assert.Equal(SoftCoinsPackShopItem.amountsOfSoft.Select(a => 2 * a), Amounts(11, ShopItemType.CoinsPackSoft));
        }
    }
}
