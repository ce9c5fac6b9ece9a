namespace DeadlyRun.Core.Players.Boosters
{
    /// <summary>
    /// The potion boosters; the values index the booster icon list.
    /// </summary>
    public enum BoosterType
    {
        Speed,
        Acceleration,
        Jump,
        Cooldown
    }
}
