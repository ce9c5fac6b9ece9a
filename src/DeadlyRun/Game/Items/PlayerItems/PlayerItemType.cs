namespace DeadlyRun.Game.Items.PlayerItems
{
    /// <summary>
    /// The weapons and modifiers a player uses.
    /// </summary>
    public enum PlayerItemType
    {
        /// <summary>A short spell in which the player can't be knocked down.</summary>
        ImmortalModfier
    }
}
