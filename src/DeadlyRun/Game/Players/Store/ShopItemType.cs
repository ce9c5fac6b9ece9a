/*
 * The kinds of item the shop sells: two coin packs and a ticket pack.
 */
namespace DeadlyRun.Game.Players.Store
{
    public enum ShopItemType
    {
        CoinsPackHard,
        CoinsPackSoft,
        TicketsPack
    }
}
