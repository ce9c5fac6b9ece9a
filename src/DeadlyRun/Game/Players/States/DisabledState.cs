/*
 * Turns the player's physics off on entry and back on when the state ends, always allowing the
 * exit.
 */
namespace DeadlyRun.Game.Players.States
{
    public class DisabledState : PlayerState
    {
        public override StateType StateType
        {
            get { return StateType.Disabled; }
        }

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.SetPhysicsEnabled(false);
        }

        public override bool EndState(PlayerController player)
        {
            base.EndState(player);
            player.SetPhysicsEnabled(true);
            return true;
        }
    }
}
