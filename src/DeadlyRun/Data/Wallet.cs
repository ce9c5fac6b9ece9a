using System.Collections.Generic;
using DeadlyRun.Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Wallet;
using DeadlyRun.Game.Players.Wallet;
using PlayFab.ClientModels;
using UnityEngine;

namespace DeadlyRun.Data
{
    /// <summary>
    /// The player's CoinZ (soft), Teeth (hard) and arena Tickets. A purchase pays only when the balance covers the
    /// price; one the player can't afford changes nothing and answers so.
    /// </summary>
    public class Wallet
    {
        public enum BuyResult
        {
            Successfull,
            NotEnoughCurrency
        }

        private const string Key = "Wallet";
        private readonly Dictionary<CurrencyType, int> amounts;

        internal Wallet(Dictionary<string, UserDataRecord> data)
        {
            amounts = Profile.Read(data, Key, new Dictionary<CurrencyType, int>());
        }

        /// <summary>The balance of a currency.</summary>
        public int this[CurrencyType type] => amounts.GetValueOrDefault(type);

        /// <summary>Adds currency; the source and the price paid ("_" when none) go to analytics.</summary>
        public void AddCurrency(CurrencyType type, int amount, CurrencyItemType source, string price)
        {
            amounts[type] = this[type] + amount;
            An.Grant(type.ToString(), amount, source, price);
            Profile.Save(Key, amounts);
        }

        public BuyResult BuyCoinsPack(int priceInTeeth, int amountOfCoins) =>
            Exchange(CurrencyType.Teeth, priceInTeeth, CurrencyType.CoinZ, amountOfCoins);

        public BuyResult BuyArenaTicket(int amountOfTickets, int priceInCoins) =>
            Exchange(CurrencyType.CoinZ, priceInCoins, CurrencyType.Tickets, amountOfTickets);

        /// <summary>Pays the level's reroll cost in CoinZ.</summary>
        public BuyResult BuyReroll() => Exchange(CurrencyType.CoinZ, GameValues.RerollCost(Profile.Level.Level), CurrencyType.CoinZ, 0);

        /// <summary>Buys an opened cloth not yet owned, in Teeth when premium, else in CoinZ.</summary>
        public ItemBoughtResult BuyCloth(int id)
        {
            var cloth = AppConfig.ClothesConfig.clothes.Find(data => data.id == id)?.Model;
            if (cloth == null || !cloth.IsOpened || cloth.IsPurchased)
            {
                return ItemBoughtResult.NotAvailable;
            }

            var currency = cloth.IsPremium ? CurrencyType.Teeth : CurrencyType.CoinZ;
            if (Exchange(currency, cloth.Price, currency, 0) != BuyResult.Successfull)
            {
                return ItemBoughtResult.NotEnoughCurrency;
            }

            Profile.Inventory.OnClothBought(cloth);
            return ItemBoughtResult.Success;
        }

        private BuyResult Exchange(CurrencyType payIn, int price, CurrencyType getIn, int amount)
        {
            if (this[payIn] < price)
            {
                Debug.Log($"Not enough {payIn}: {this[payIn]} of {price}");
                return BuyResult.NotEnoughCurrency;
            }

            amounts[payIn] = this[payIn] - price;
            amounts[getIn] = this[getIn] + amount;
            Profile.Save(Key, amounts);
            return BuyResult.Successfull;
        }
    }
}
