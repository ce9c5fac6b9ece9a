namespace DeadlyRun.Analytics
{
    /// <summary>
    /// Where a currency or item grant came from.
    /// </summary>
    public enum CurrencyItemType
    {
        InApp,
        Tutorial,
        LevelUp
    }
}
