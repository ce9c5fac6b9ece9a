namespace DeadlyRun.UI.Game
{
    /// <summary>Which HUD panel is up; None is no HUD.</summary>
    public enum HudType
    {
        None,
        Race,
        Main
    }
}
