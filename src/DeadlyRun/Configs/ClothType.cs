namespace DeadlyRun.Configs
{
    /// <summary>
    /// The body slot a cloth takes; one cloth is worn per slot.
    /// </summary>
    public enum ClothType
    {
        Hat,
        Glasses,
        Mask,
        Shirt
    }
}
