namespace DeadlyRun.Game.Items.PlayerItems
{
    /// <summary>
    /// The weapons and items a player can hold; the values index the weapon icon lists.
    /// </summary>
    public enum PlayerItemType
    {
        None,
        Missile,
        Fish,
        Lego,
        Tobasco,
        Disco,
        /// <summary>A short spell in which the player can't be knocked down.</summary>
        ImmortalModfier
    }
}
