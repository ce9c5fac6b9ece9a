/*
 * The waiting state before respawn. On entry the player is flagged for perfect sync. Each frame it
 * checks whether the configured respawn time has passed since RespawnStartTime and, if so, issues
 * a run command. Leaving the state clears the flag.
 */
using DeadlyRun.Game.Players.Commands;
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    public class IdleState : PlayerState
    {
        public override StateType StateType
        {
            get { return StateType.IdleState; }
        }

        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.NeedsPerfectSync = true;
        }

        public override void Update(PlayerController player)
        {
            base.Update(player);
            if (Time.time - player.RespawnStartTime >= AppConfig.GameConfig.RespawnTime)
                player.HandleCommand(new RunCommand());
        }

        public override bool EndState(PlayerController player)
        {
            base.EndState(player);
            player.NeedsPerfectSync = false;
            return true;
        }
    }
}
