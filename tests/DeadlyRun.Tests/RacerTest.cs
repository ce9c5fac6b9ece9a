using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.UI.Controls;
using UnityEngine;

namespace DeadlyRun.Tests
{
    /// <summary>Tests with a player: the configs loaded, and the player's Animator keeping its triggers.</summary>
    public abstract class RacerTest : EngineTest
    {
        protected RacerTest() => AppConfig.LoadFromResouces();

        /// <summary>A player at the origin, just sent running, polling the given input.</summary>
        protected static PlayerController Running(CommandHandler input = null)
        {
            var player = new GameObject("Player", typeof(Animator), typeof(PlayerController)).GetComponent<PlayerController>();
            Set(player, "commandHandler", input);
            player.HandleCommand(new RunCommand());
            return player;
        }

        protected static bool Triggered(PlayerController player, string trigger) => player.GetComponent<Animator>().GetBool(trigger);
    }
}
