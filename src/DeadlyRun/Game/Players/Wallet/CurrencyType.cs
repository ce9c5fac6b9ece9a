namespace DeadlyRun.Game.Players.Wallet
{
    /// <summary>
    /// The wallet's currencies: soft CoinZ, hard Teeth and arena Tickets. The values equal RewardType's Coins, Teeth
    /// and Ticket.
    /// </summary>
    public enum CurrencyType
    {
        CoinZ,
        Teeth,
        Tickets
    }
}
