/*
 * Arena tickets bought with soft currency. Buy takes the tier's ticket count and price from
 * parallel tables indexed by Size and passes them to the wallet. GiveToPlayer grants nothing.
 */
using System.Threading.Tasks;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Wallet;

namespace DeadlyRun.Game.Players.Store
{
    internal class TicketsPackShopItem : ShopItem, ICurrencyPack
    {
        public static int[] pricesInSoft    = {  1000,  2800,  4500,   8000,   20000 };
        public static int[] amountsOfTickets  = {  1,  3,  5,  10, 25 };

        public static string[] ticketNames = {
            "Mini pack of tickets!",
            "Small pack of tickets!",
            "Medium pack of tickets!",
            "Big pack of tickets!",
            "Giant pack of tickets!"
        };

        public override ShopItemType Type
        {
            get { return ShopItemType.TicketsPack; }
        }

        public override async Task GiveToPlayer()
        {
        }

        public override void Buy()
        {
            // Argument order differs from the soft pack, with the count first and then the price.
            // For example, Size 4 buys 10 tickets for 8000.
            Profile.Wallet.BuyArenaTicket(amountsOfTickets[Size - 1], pricesInSoft[Size - 1]);
        }

        public CurrencyType Currency
        {
            get
            {
                return CurrencyType.Tickets;
            }
        }
    }
}
