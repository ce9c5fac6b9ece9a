/*
 * Disables the player's physics on entry and re-enables it on exit. Unlike DisabledState, EndState
 * skips the base call and returns the default true itself.
 */
namespace DeadlyRun.Game.Players.States
{
    public class HangState : PlayerState
    {
        public override StateType StateType
        {
            get { return StateType.HangState; }
        }

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.SetPhysicsEnabled(false);
        }

        public override bool EndState(PlayerController player)
        {
            player.SetPhysicsEnabled(true);
            return true;
        }
    }
}
