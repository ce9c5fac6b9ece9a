using System;
using System.Collections.Generic;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    public class PlayerStateTests : PlayerTest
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
            Assert.True(new JumpState(1f) == new JumpState(2f));
            Assert.Equal(new JumpState(1f).GetHashCode(), new JumpState(2f).GetHashCode());
            Assert.True(new RunState() != new JumpState());
            Assert.False(new RunState().Equals((object)null));
        }

        [Fact]
        public void A_new_player_prepares_and_runs_toward_its_speed_when_told()
        {
            var player = new GameObject("Player", typeof(Animator), typeof(PlayerController)).GetComponent<PlayerController>();
            Assert.Equal(StateType.PrepareState, State(player));
            Assert.True(Triggered(player, "Prepare"));
            player.Values.Speed = 6f;
            player.Values.Acceleration = 12f;

            player.HandleCommand(new RunCommand());
            Engine.RunSeconds(0.25f);
            Assert.Equal(3f, player.CurrentHorizontalSpeed, 3);
            Engine.RunSeconds(1f);
            var x = player.transform.position.x;
            Engine.RunSeconds(1f);

            Assert.Equal(6f, player.CurrentHorizontalSpeed);
            Assert.Equal(x + 6f, player.transform.position.x, 3);
            Assert.True(Triggered(player, "Run"));
        }

        [Fact]
        public void A_jump_from_a_run_holds_half_its_fall_until_released_and_lands_back_in_a_run()
        {
            var player = Running();
            var jumps = 0;
            player.PlayerJumped += () => jumps++;

            player.HandleCommand(new JumpBeginCommand());
            Assert.Equal(StateType.JumpState, State(player));
            var held = Loss(player);
            player.HandleCommand(new JumpEndCommand());
            Assert.Equal(2 * held, Loss(player), 3);
            Engine.RunSeconds(1f);

            Assert.Equal(StateType.RunState, State(player));
            Assert.Equal(0f, player.transform.position.y);
            Assert.Equal(1, jumps);
            Assert.True(Triggered(player, "Jump") && Triggered(player, "EndJump"));
        }

        [Fact]
        public void The_jumps_force_lasts_one_second_at_most()
        {
            var player = Running();
            player.Values.Jump = 30f;
            player.HandleCommand(new JumpBeginCommand());

            Engine.RunSeconds(0.5f);
            var held = Loss(player);
            Engine.RunSeconds(0.6f);

            Assert.Equal(2 * held, Loss(player), 3);
        }

        [Fact]
        public void A_second_press_in_the_air_jumps_again_once()
        {
            var player = Running();
            player.HandleCommand(new JumpBeginCommand());
            Engine.RunSeconds(0.2f);

            player.HandleCommand(new JumpBeginCommand());
            Assert.Equal(player.Values.Jump, player.CurrentSpeed.y);
            Engine.RunFrame();
            player.HandleCommand(new JumpBeginCommand());

            Assert.NotEqual(player.Values.Jump, player.CurrentSpeed.y);
        }

        [Fact]
        public void A_jump_carries_the_run_speed_as_its_horizontal_force()
        {
            var player = Running();
            Engine.RunSeconds(2f);
            player.HandleCommand(new JumpBeginCommand());
            var x = player.transform.position.x;

            Engine.RunSeconds(0.5f);

            Assert.Equal(StateType.JumpState, State(player));
            Assert.Equal(x + 0.5f * player.Values.Speed, player.transform.position.x, 3);
        }

        [Fact]
        public void A_fall_slides_stands_up_before_recovery_runs_after_it_and_leaves_the_player_immortal_a_while()
        {
            var player = Running();
            player.Values.RecoveryTime = 1f;
            player.Values.SlideDistance = 0.5f;
            var falls = new List<bool>();
            player.OnFall += falls.Add;
            player.Stomach.Eat();

            player.Fall(true);
            Assert.Equal(StateType.FallState, State(player));
            Assert.Equal(0, player.Stomach.Count);
            Engine.RunSeconds(0.35f);
            Assert.False(Triggered(player, "StandUp"));
            Assert.InRange(player.transform.position.x, 0.5f, 0.62f);
            Assert.Equal(0f, player.CurrentHorizontalSpeed);
            Engine.RunSeconds(0.1f);
            Assert.True(Triggered(player, "StandUp"));
            Engine.RunSeconds(0.5f);
            Assert.Equal(StateType.FallState, State(player));
            Engine.RunSeconds(0.1f);
            Assert.Equal(StateType.RunState, State(player));

            player.Fall(false);
            Assert.Equal(StateType.RunState, State(player));
            Engine.RunSeconds(3f);
            player.Fall(false);
            Assert.Equal(StateType.FallState, State(player));
            Assert.Equal(new[] { true, false }, falls);
        }

        [Fact]
        public void A_respawned_player_waits_in_sync_for_RespawnTime_then_runs()
        {
            var player = Running();
            var moves = new List<(Vector3, Vector3)>();
            player.Respawning += (from, to) => moves.Add((from, to));
            Engine.RunSeconds(1f);
            var from = player.transform.position;

            player.RespawnTo(new Vector3(5f, 2f));
            Assert.Equal(new[] { (from, new Vector3(5f, 2f)) }, moves);
            Assert.Equal(StateType.IdleState, State(player));
            Engine.RunSeconds(AppConfig.GameConfig.RespawnTime - 0.1f);
            Assert.True(player.NeedsPerfectSync);
            Assert.Equal(new Vector3(5f, 2f), player.transform.position);
            Engine.RunSeconds(0.2f);

            Assert.Equal(StateType.RunState, State(player));
            Assert.False(player.NeedsPerfectSync);
        }

        [Fact]
        public void A_finished_player_runs_until_told_to_stop_then_slows_to_a_halt_in_sync_and_stays_finished()
        {
            var player = Running();
            Engine.RunSeconds(2f);
            var finish = new FinishState();
            player.ChangeState(finish);
            var x = player.transform.position.x;
            Engine.RunSeconds(1f);
            Assert.Equal(x + player.Values.Speed, player.transform.position.x, 2);
            Assert.False(player.ShouldTrack);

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
        public void Hanging_or_disabled_the_player_keeps_its_height_until_the_state_ends(Type state)
        {
            var player = Running();
            player.HandleCommand(new JumpBeginCommand());
            Engine.RunSeconds(0.1f);

            player.ChangeState((PlayerState)Activator.CreateInstance(state));
            var y = player.transform.position.y;
            Engine.RunSeconds(0.5f);
            Assert.Equal(y, player.transform.position.y);
            player.ChangeState(new RunState());
            Engine.RunSeconds(1f);

            Assert.Equal(0f, player.transform.position.y);
        }

        [Fact]
        public void A_dancing_player_dances()
        {
            var player = Running();
            player.ChangeState(new DanceState());
            Assert.True(Triggered(player, "Dance"));
        }
    }
}
