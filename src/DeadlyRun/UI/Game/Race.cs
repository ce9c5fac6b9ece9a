namespace DeadlyRun.UI.Game
{
    /// <summary>The race in progress on the race scene.</summary>
    public class Race
    {
    }
}
