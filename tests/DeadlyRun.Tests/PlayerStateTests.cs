/*
 * Exercises PlayerState and a PlayerController's state changes in races set up by RacerTest:
 * creating states by type or byte id, equality by type, the countdown's prepare state and
 * acceleration, jumps, falls, respawn, finishing, and the hang and disabled states. Tests step the
 * engine by fixed times and read the player's speed, position, state type and animator triggers.
 * Loss measures the vertical speed drop over one frame, so a drop that doubles shows the jump's
 * lifting force has stopped.
 */
using System;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    public class PlayerStateTests : RacerTest
    {
        private static StateType State(PlayerController player) => player.CurrentState.StateType;

        /// <summary>How much the vertical speed drops in the next frame.</summary>
        private static float Loss(PlayerController player)
        {
            var speed = player.CurrentSpeed.y;
            Engine.RunFrame();
            return speed - player.CurrentSpeed.y;
        }

        [Fact]
        public void Create_and_GetStateById_make_each_type_and_an_unknown_id_throws()
        {
            // Every StateType round-trips through Create and through GetStateById with its byte
            // value; 200 is not a known id.
            foreach (StateType type in Enum.GetValues(typeof(StateType)))
            {
                Assert.Equal(type, PlayerState.Create(type).StateType);
                Assert.Equal(type, PlayerState.GetStateById((byte)type).StateType);
            }

            Assert.Throws<Exception>(() => PlayerState.GetStateById(200));
        }

        [Fact]
        public void States_compare_equal_by_type()
        {
            // Equality and hash codes ignore constructor arguments and depend only on the type;
            // Equals with null is false.
            Assert.True(new JumpState(1f) == new JumpState(2f));
            Assert.Equal(new JumpState(1f).GetHashCode(), new JumpState(2f).GetHashCode());
            Assert.True(new RunState() != new JumpState());
            Assert.False(new RunState().Equals((object)null));
        }

        [Fact]
        public void The_levels_racers_prepare_through_the_countdown_then_run_up_to_their_speed_and_dance_when_told()
        {
            Levels();
            var player = StartRace(3f).LocalPlayer;
            Assert.Equal(StateType.PrepareState, State(player));
            Assert.True(Triggered(player, "Prepare"));
            player.Values.Acceleration = 13f;

            // With acceleration 13, speed is 3.25 after the 0.33 s step, which is 13 × 0.25, a
            // quarter second of acceleration. A second later it is capped at Values.Speed.
            Engine.RunSeconds(0.33f);
            Assert.Equal(3.25f, player.CurrentHorizontalSpeed, 3);
            Engine.RunSeconds(1f);
            Assert.Equal(player.Values.Speed, player.CurrentHorizontalSpeed);
            Assert.True(Triggered(player, "Run"));
            player.ChangeState(new DanceState());

            Assert.True(Triggered(player, "Dance"));
        }

        [Fact]
        public void A_jump_keeps_the_run_speed_holds_until_released_jumps_again_once_and_lands_running()
        {
            var player = Running();
            Engine.RunSeconds(2f);
            var x = player.transform.position.x;

            // While the jump is held, one frame loses half as much vertical speed as a frame after
            // release. Over those two frames x grows by Speed/30.
            player.HandleCommand(new JumpBeginCommand());
            var held = Loss(player);
            player.HandleCommand(new JumpEndCommand());
            Assert.Equal(2 * held, Loss(player), 3);
            Assert.Equal(x + player.Values.Speed / 30f, player.transform.position.x, 3);
            // A second JumpBegin in the air sets the vertical speed to Values.Jump. A third one a
            // frame later does not, and within a second the player lands at y 0 running.
            player.HandleCommand(new JumpBeginCommand());
            Assert.Equal(player.Values.Jump, player.CurrentSpeed.y);
            Engine.RunFrame();
            player.HandleCommand(new JumpBeginCommand());
            Assert.NotEqual(player.Values.Jump, player.CurrentSpeed.y);
            Engine.RunSeconds(1f);

            Assert.Equal(StateType.RunState, State(player));
            Assert.Equal(0f, player.transform.position.y);
            Assert.True(Triggered(player, "Jump") && Triggered(player, "EndJump"));
        }

        [Fact]
        public void The_jumps_force_lasts_one_second_at_most()
        {
            var player = Running();
            // A jump of 30 keeps the player airborne past 1.1 s. The force is never released, yet
            // the drop measured after 1.1 s is twice the drop at 0.5 s, so the force has ended by
            // then.
            player.Values.Jump = 30f;
            player.HandleCommand(new JumpBeginCommand());

            Engine.RunSeconds(0.5f);
            var held = Loss(player);
            Engine.RunSeconds(0.6f);

            Assert.Equal(2 * held, Loss(player), 3);
        }

        [Fact]
        public void A_fall_slides_stands_up_early_runs_after_recovery_and_leaves_the_player_immortal_a_while()
        {
            var player = Running();
            // Traced with RecoveryTime 1 and SlideDistance 0.5. At 0.35 s the player is still
            // falling, x is between 0.5 and 0.62, and StandUp is not yet triggered. StandUp comes
            // by 0.45 s. The state is still FallState at 0.95 s and RunState by 1.05 s.
            player.Values.RecoveryTime = 1f;
            player.Values.SlideDistance = 0.5f;

            player.Fall(true);
            Engine.RunSeconds(0.35f);
            Assert.Equal(StateType.FallState, State(player));
            Assert.False(Triggered(player, "StandUp"));
            Assert.InRange(player.transform.position.x, 0.5f, 0.62f);
            Engine.RunSeconds(0.1f);
            Assert.True(Triggered(player, "StandUp"));
            Engine.RunSeconds(0.5f);
            Assert.Equal(StateType.FallState, State(player));
            Engine.RunSeconds(0.1f);
            Assert.Equal(StateType.RunState, State(player));
            // Fall(false) right after recovery is ignored; the same call 3 s later makes the
            // player fall again.
            player.Fall(false);
            Assert.Equal(StateType.RunState, State(player));
            Engine.RunSeconds(3f);
            player.Fall(false);

            Assert.Equal(StateType.FallState, State(player));
        }

        [Fact]
        public void A_respawned_player_waits_in_sync_for_RespawnTime_then_runs()
        {
            var player = Running();
            player.RespawnTo(new Vector3(5f, 2f));
            // Idle and needing perfect sync until 0.1 s before RespawnTime, then running without
            // it by 0.1 s after.
            Engine.RunSeconds(AppConfig.GameConfig.RespawnTime - 0.1f);
            Assert.Equal(StateType.IdleState, State(player));
            Assert.True(player.NeedsPerfectSync);
            Engine.RunSeconds(0.2f);

            Assert.Equal(StateType.RunState, State(player));
            Assert.False(player.NeedsPerfectSync);
        }

        [Fact]
        public void A_finished_player_runs_until_stopped_then_halts_in_sync_and_stays_finished()
        {
            var player = Running();
            Engine.RunSeconds(2f);
            var finish = new FinishState();
            player.ChangeState(finish);
            var x = player.transform.position.x;
            // After finishing, x still grows by Speed per second and ShouldTrack is off.
            Engine.RunSeconds(1f);
            Assert.Equal(x + player.Values.Speed, player.transform.position.x, 2);
            Assert.False(player.ShouldTrack);

            // Once shouldStop is set and a second has passed, x holds still for the next second,
            // sync is needed, and ChangeState to RunState is refused.
            finish.shouldStop = true;
            Engine.RunSeconds(1f);
            x = player.transform.position.x;
            Engine.RunSeconds(1f);

            Assert.True(player.NeedsPerfectSync);
            Assert.Equal(x, player.transform.position.x, 2);
            Assert.False(player.ChangeState(new RunState()));
        }

        [Theory]
        [InlineData(typeof(HangState))]
        [InlineData(typeof(DisabledState))]
        public void Hang_and_disabled_turn_physics_off_until_they_end(Type state)
        {
            var player = Running();
            player.HandleCommand(new JumpBeginCommand());
            Engine.RunSeconds(0.1f);

            // Hang and disabled both freeze y mid-jump for 0.5 s; back in RunState, the player
            // falls to y 0 within a second.
            player.ChangeState((PlayerState)Activator.CreateInstance(state));
            var y = player.transform.position.y;
            Engine.RunSeconds(0.5f);
            Assert.Equal(y, player.transform.position.y);
            player.ChangeState(new RunState());
            Engine.RunSeconds(1f);

            Assert.Equal(0f, player.transform.position.y);
        }
    }
}
