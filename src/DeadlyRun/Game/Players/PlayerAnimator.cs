/*
 * Names the player's animation triggers in one place: each method sets one trigger on the Animator
 * given at construction, and each trigger name must exist as a parameter in the model's
 * controller.
 */
using UnityEngine;

namespace DeadlyRun.Game.Players
{
    /// <summary>
    /// The player's animations, fired as triggers of the model's Animator.
    /// </summary>
    public class PlayerAnimator
    {
        private readonly Animator animator;

        public PlayerAnimator(Animator animator)
        {
            this.animator = animator;
        }

        public void Run() => animator.SetTrigger("Run");
        public void Jump() => animator.SetTrigger("Jump");
        public void EndJump() => animator.SetTrigger("EndJump");
        public void Fall() => animator.SetTrigger("Fall");
        public void StandUp() => animator.SetTrigger("StandUp");
        public void Prepare() => animator.SetTrigger("Prepare");
        public void Dance() => animator.SetTrigger("Dance");
        /// <summary>
        /// PlayerController fires this whenever the stomach's count rises above zero.
        /// </summary>
        public void Eat() => animator.SetTrigger("Eat");
    }
}
