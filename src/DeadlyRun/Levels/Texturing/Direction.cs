namespace DeadlyRun.Levels.Texturing
{
    /// <summary>
    /// A side of an axis-aligned block.
    /// </summary>
    public enum Direction
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
