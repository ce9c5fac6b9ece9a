namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// The jump button went down: jump, or jump again in the air.
    /// </summary>
    public class JumpBeginCommand : Command
    {
    }
}
