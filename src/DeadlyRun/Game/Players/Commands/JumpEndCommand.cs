namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// The jump button went up: the jump's force ends.
    /// </summary>
    public class JumpEndCommand : Command
    {
    }
}
