using DeadlyRun.Game.Players.Wallet;

namespace DeadlyRun.Game.Players.Store
{
    /// <summary>
    /// A shop pack that yields one currency.
    /// </summary>
    public interface ICurrencyPack
    {
        CurrencyType Currency { get; }
    }
}
