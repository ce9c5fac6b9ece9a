using DeadlyRun.Game.Players.Store;
using DeadlyRun.Game.Players.Wallet;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Store
{
    /// <summary>
    /// The bank: the five packs of one currency, each a button with its price that buys the pack. CoinZ packs cost
    /// Teeth, ticket packs cost CoinZ, and Teeth packs are bought with money through the app store.
    /// </summary>
    public class BankWindow : Window
    {
        [SerializeField, EditorAssigned] private Button packPrefab;
        [SerializeField, EditorAssigned] private Transform packs;

        public void Init(CurrencyType currency)
        {
            for (var size = 1; size <= 5; size++)
            {
                var pack = Instantiate(packPrefab, packs);
                var item = Create(currency, size);
                pack.GetComponentInChildren<Text>().text = Price(item);
                pack.onClick.AddListener(item.Buy);
            }
        }

        private static ShopItem Create(CurrencyType currency, int size)
        {
            switch (currency)
            {
                case CurrencyType.CoinZ:
                    return new SoftCoinsPackShopItem { Size = size };
                case CurrencyType.Tickets:
                    return new TicketsPackShopItem { Size = size };
                default:
                    return new HardCoinsPackShopItem { Size = size };
            }
        }

        private static string Price(ShopItem item)
        {
            switch (item.Type)
            {
                case ShopItemType.CoinsPackSoft:
                    return $"{SoftCoinsPackShopItem.pricesInTeeth[item.Size - 1]} {L10n.Localize("Teeth")}";
                case ShopItemType.TicketsPack:
                    return $"{TicketsPackShopItem.pricesInSoft[item.Size - 1]} {L10n.Localize("Coins")}";
                default:
                    return $"${item.DollarPrice}";
            }
        }
    }
}
