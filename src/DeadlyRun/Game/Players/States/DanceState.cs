/*
 * Starts the dance animation and does nothing per frame, because the empty Update override
 * replaces the base one. Leaving the state is always allowed.
 */
namespace DeadlyRun.Game.Players.States
{
	public class DanceState : PlayerState
	{
		public override StateType StateType
		{
			get { return StateType.DanceState; }
		}

		public override void StartState(PlayerController player)
		{
			base.StartState(player);
			player.Animator.Dance();
		}

		public override void Update(PlayerController player)
		{
		}

		public override bool EndState(PlayerController player)
		{
			return true;
		}
	}
}
