namespace DeadlyRun.Assets.Source.Tools
{
    /// <summary>
    /// Screen aspect classes, widest first (see ScreenUtils.AspectRatio).
    /// </summary>
    public enum AspectRatio
    {
        _16x9,
        _16x10,
        _3x2,
        _4x3
    }
}
