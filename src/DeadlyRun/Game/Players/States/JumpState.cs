/*
 * A jump with an optional horizontal push. Entry plays the jump animation and starts the jump,
 * passing canDouble through, and each frame moves the player by forceX. While stillApplyingJump
 * holds, ContinueJump runs every frame. That lasts at most one second after construction, or until
 * EndForce is called, and a one-time impulse skips it from the start.
 */
using UnityEngine;

namespace DeadlyRun.Game.Players.States
{
    public class JumpState : PlayerState
    {
        float forceX;
        bool canDouble;
        bool stillApplyingJump;
        float timeOfForcedEnd;


        public JumpState(float forceX = 0f, bool canDouble = true, bool oneTimeImpulse = false)
        {
            this.forceX = forceX;
            this.canDouble = canDouble;
            stillApplyingJump = !oneTimeImpulse;
            // The one-second window is counted from construction, not from StartState, so a state
            // created early gets less continued jump.
            timeOfForcedEnd = Time.time + 1f;
        }

        public override StateType StateType
        {
            get { return StateType.JumpState; }
        }

        public override float HorizontalSpeed
        {
            get { return forceX; }
        }
        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            player.Animator.Jump();
            player.MakeJump(canDouble);
        }
        
        public override void Update(PlayerController player)
        {
            if (timeOfForcedEnd < Time.time)
                stillApplyingJump = false;

            if (stillApplyingJump)
                player.ContinueJump();
            player.TranslateX(forceX);
        }
        public override bool EndState(PlayerController player)
        {
            player.Animator.EndJump();
            return true;
        }

        public void ChangeHorizontalVelocityBy(float mult)
        {
            forceX *= mult;
        }

        public void EndForce()
        {
            stillApplyingJump = false;
        }
    }
}
