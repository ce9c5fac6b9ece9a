namespace DeadlyRun.Game.Players.Rewards
{
    /// <summary>
    /// The kind of a reward. Coins, Teeth and Ticket equal CurrencyType's CoinZ, Teeth and Tickets.
    /// </summary>
    public enum RewardType
    {
        Coins,
        Teeth,
        Ticket,
        Exp,
        Boosters,
        Key,
        Clothes,
        UnlockMode,
        UnlockWeapon,
        Weapon
    }
}
