namespace DeadlyRun.Core.Players.Wallet
{
    /// <summary>
    /// How buying an item ended.
    /// </summary>
    public enum ItemBoughtResult
    {
        Success,
        NotEnoughCurrency,
        NotAvailable
    }
}
