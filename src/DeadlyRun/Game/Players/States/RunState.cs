/*
 * Normal running: entry plays the run animation, and the Update override hands movement to the
 * controller's MoveUpdate every frame.
 */
namespace DeadlyRun.Game.Players.States
{
    public class RunState : PlayerState
    {
        public override StateType StateType
        {
            get { return StateType.RunState; }
        }

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.Animator.Run();
        }

        public override void Update(PlayerController player)
        {
            player.MoveUpdate();
        }
    }
}
