namespace DeadlyRun.Game.Players.Commands
{
    /// <summary>
    /// One input for the player, handed out by a CommandHandler and carried out by PlayerController.HandleCommand.
    /// </summary>
    public abstract class Command
    {
    }
}
