/*
 * Plays the prepare animation on entry and keeps the base behaviour for per-frame updates and
 * exit.
 */
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    public class PrepareState : PlayerState
    {
        public override StateType StateType
        {
            get { return StateType.PrepareState; }
        }
        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.Animator.Prepare();
        }
    }
}
