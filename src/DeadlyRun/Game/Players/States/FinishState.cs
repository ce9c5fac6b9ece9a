/*
 * Ends the player's run. Until shouldStop is set, the player keeps moving normally with tracking
 * off. After that, the speed taken on entry shrinks each frame, and once it is within 0.1 of zero
 * the player is flagged for perfect sync.
 */
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    public class FinishState : PlayerState
    {
        private float slideSpeed;
        public bool shouldStop;

        public override StateType StateType
        {
            get { return StateType.FinishState; }
        }

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            slideSpeed = player.CurrentHorizontalSpeed;
        }

        public override void Update(PlayerController player)
        {
            if (!shouldStop)
            {
                player.MoveUpdate();
                player.ShouldTrack = false;
            }
            else
            {
                // The decay is per frame, not per second, so the time it takes to stop depends on
                // the frame rate.
                slideSpeed *= 0.9f;

                player.transform.Translate(slideSpeed * Time.deltaTime, 0f, 0f);

                if ((slideSpeed).AlmostEquals(0f, 0.1f) && !player.NeedsPerfectSync)
                {
                    player.NeedsPerfectSync = true;
                    player.ShouldTrack = false;
                }
            }
        }

        public override bool EndState(PlayerController player)
        {
            // The only player state whose EndState returns false.
            return false;
        }
    }
}
