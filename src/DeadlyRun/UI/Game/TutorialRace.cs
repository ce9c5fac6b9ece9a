namespace DeadlyRun.UI.Game
{
    /// <summary>The scripted first race: no boosters, and leaving it skips the race tutorial.</summary>
    public class TutorialRace : Race
    {
    }
}
