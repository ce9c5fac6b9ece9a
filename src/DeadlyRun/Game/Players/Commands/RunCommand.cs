namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// Start running.
    /// </summary>
    public class RunCommand : Command
    {
    }
}
