/*
 * Handles a player who has been knocked down. Entering resets the stomach and active items and
 * plays the fall animation. Each frame the player slides forward at a decaying speed until the
 * slide distance parameter is reached, unless NoSlide is set. The stand-up animation starts once
 * near the end of the recovery time, a run command follows at the full time, and leaving applies
 * ImmortalModfier.
 */
using DeadlyRun.Configs;
using DeadlyRun.Game.Players.Commands;
using UnityEngine;
using DeadlyRun.Game.Items.PlayerItems;

namespace DeadlyRun.Game.Players.States
{
    public class FallState : PlayerState
    {
        public float fallTime;
        private float slideDistance;
        private PlayerController player;
        private bool isStandingUp;

        private float slideSpeed;

        //костыль, чтоб не скользили на спуске
        public bool NoSlide { get; set; }
        public bool IsObstacleCaused { get; set; }
        public override StateType StateType
        {
            get { return StateType.FallState; }
        }
        public override void StartState(PlayerController player)
        {
            base.StartState(player);
            this.player = player;
            fallTime = Time.time;
            slideDistance = 0;
            player.Animator.Fall();
            player.Stomach.ResetStomach();
            player.ResetActiveItems(true);
            slideSpeed = AppConfig.GameConfig.BasicPlayerRunSpeed;
        }

        public override void Update(PlayerController player)
        {
            base.Update(player);
            float diff = Time.time - fallTime;
            // Standing up starts 0.6 s before recovery ends. With RecoveryTime 2, the animation
            // starts at 1.4 s and the run command goes out at 2 s. The flag in StandUp stops the
            // animation from replaying every frame.
            if (diff >= player.Values.Get(PlayerParam.RecoveryTime) - 0.6f)
            {
                StandUp();
            }
            if (diff >= player.Values.Get(PlayerParam.RecoveryTime))
            {
                player.HandleCommand(new RunCommand());
            }
            if (!NoSlide)
            {
                if (slideDistance < player.Values.Get(PlayerParam.SlideDistance))
                {
                    // Speed decays roughly as exp(-0.98 t) from the basic run speed. At small
                    // frame times it is about 37% of the start after one second.
                    slideSpeed *= (1f - 0.98f * Time.deltaTime);
                    slideDistance += slideSpeed * Time.deltaTime;
                    player.transform.Translate(slideSpeed * Time.deltaTime, 0f, 0f);
                }
                else
                {
                    slideSpeed = 0;
                }
                player.CurrentSpeed = new Vector3(slideSpeed, player.CurrentSpeed.y);
            }
        }

        private void StandUp()
        {
            if (!isStandingUp)
            {
                player?.Animator?.StandUp();
                isStandingUp = true;
            }
        }

        public override bool EndState(PlayerController player)
        {
            this.StandUp();
            player.UseWeapon(PlayerItemType.ImmortalModfier);
            return true;
        }
    }
}
