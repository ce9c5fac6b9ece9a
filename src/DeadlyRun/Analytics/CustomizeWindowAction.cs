namespace DeadlyRun.Analytics
{
    /// <summary>
    /// How the customize window was left.
    /// </summary>
    public enum CustomizeWindowAction
    {
        ClosedWithoutActions,
        FitClothes,
        BuyNFit
    }
}
