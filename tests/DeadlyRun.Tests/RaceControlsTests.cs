/*
 * Tests of the race controls in a level scene: the jump button and Space key feeding the local
 * player's input handler, the run button sliding in as the stomach fills, and the big place
 * number. The constructor registers the menu and level scenes through Levels. Each race test then
 * starts an offline race with StartRace, drives frames and seconds on the test engine, and reads
 * state through the Part and Get field helpers.
 */
using System.Linq;
using DeadlyRun.Assets.Source.Base.Utils;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Controls;
using DeadlyRun.UI.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests
{
    public class RaceControlsTests : RacerTest
    {
        /// <summary>
        /// Levels must run before any race starts, since StartRace goes through the menu flow that
        /// it creates.
        /// </summary>
        public RaceControlsTests() => Levels();

        /// <summary>The level's jump button: its input (the local player's), its press handler and the art it punches.</summary>
        private static (InputHandler input, PressUnpressHandler press, GameObject art) JumpButton(GameSceneController scene)
        {
            var button = Part<JumpButton>(scene.GameUi, "jumpButton");
            return (Part<InputHandler>(button, "inputHandler"), Part<PressUnpressHandler>(button, "longPress"), Part<GameObject>(button, "buttonArt"));
        }

        [Fact]
        public void Pressing_the_jump_button_jumps_the_local_player_and_the_button_punches()
        {
            // 3.3 seconds is past the start countdown, so the race is running and the local player
            // can jump.
            var scene = StartRace(3.3f);
            var (_, press, art) = JumpButton(scene);

            press.OnPointerDown(null);
            Engine.RunFrame();

            Assert.Equal(StateType.JumpState, scene.LocalPlayer.CurrentState.StateType);
            // A negative local y shows the press pushed the art down.
            Assert.True(art.transform.localPosition.y < 0f);
        }

        [Fact]
        public void The_jump_button_and_Space_hand_out_commands_once_each_the_latest_only()
        {
            // The race is only 0.15 s in. The player's command handler is cleared so that only the
            // test reads HandleInput; otherwise the player would drain the commands first.
            var scene = StartRace(0.15f);
            Set(scene.LocalPlayer, "commandHandler", null);
            var (input, press, _) = JumpButton(scene);

            press.OnPointerDown(null);
            // A command is handed out once. The next read returns null until new input arrives.
            Assert.IsType<JumpBeginCommand>(input.HandleInput());
            Assert.Null(input.HandleInput());
            press.OnPointerUp(null);
            Assert.IsType<JumpEndCommand>(input.HandleInput());
            // A key change reaches the handler only on the next frame, hence the RunFrame after
            // each press and release.
            Input.PressKey(KeyCode.Space);
            Engine.RunFrame();
            Assert.IsType<JumpBeginCommand>(input.HandleInput());
            Input.ReleaseKey(KeyCode.Space);
            Engine.RunFrame();
            Assert.IsType<JumpEndCommand>(input.HandleInput());
            // Two calls with no read between them keep only the latest, so the end command
            // replaces the begin command.
            input.JumpBegin();
            input.JumpEnd();

            Assert.IsType<JumpEndCommand>(input.HandleInput());
        }

        [Fact]
        public void Eating_fills_the_stomach_indicator_and_slides_the_run_button_in_whose_click_boosts_and_slides_it_out_while_eating_is_blocked()
        {
            var scene = StartRace(3.3f);
            var player = scene.LocalPlayer;
            var button = Part<RunButton>(scene.GameUi, "runButton");
            var indicator = Get(scene.GameUi, "stomachIndicator");
            float X() => button.transform.localPosition.x;

            // One meal fills a third of the indicator. Within about a second the run button has
            // slid in to x 0.
            player.Stomach.Eat();
            Engine.RunSeconds(1.1f);
            Assert.Equal(0f, X());
            Assert.Equal(1f / 3f, Part<Image>(indicator, "liquid").fillAmount, 3);
            Assert.Equal(-0.5f, Part<Image>(indicator, "liquidEdge").rectTransform.anchoredPosition.y, 3);
            // The click empties the stomach, and the button slides out to x -500.
            button.OnClick();
            Engine.RunSeconds(1.5f);
            Assert.Equal(0, player.Stomach.Count);
            Assert.Equal(-500f, X());
            // Eating again after the boost brings the button back in within a second.
            player.Stomach.Eat();
            Engine.RunSeconds(1f);

            Assert.Equal(0f, X());
        }

        [Fact]
        public void The_big_number_shows_the_place_clamped_and_gold_for_first()
        {
            // The image and five sprites are set by hand. Index i holds the sprite for place i +
            // 1.
            var number = Make<BigNumberForPlace>();
            number.NumberImage = Make<Image>();
            number.Numbers = Enumerable.Range(0, 5).Select(i => Sprite.Create(null, new Rect(), Vector2.zero)).ToList();

            // Place 7 is clamped to the last sprite, index 4, and stays white because only first
            // place is colored.
            number.SetNumber(7, colorize: true);
            Assert.Same(number.Numbers[4], number.NumberImage.sprite);
            Assert.Equal(Color.white, number.NumberImage.color);
            // First place takes index 0 and turns gold because colorize is set.
            number.SetNumber(1, animate: true, colorize: true);
            Assert.Same(number.Numbers[0], number.NumberImage.sprite);
            Assert.Equal((Color)new Color32(255, 217, 0, 255), number.NumberImage.color);
            // Place 0 hides the image instead of choosing a sprite.
            number.SetNumber(0);

            Assert.False(number.NumberImage.enabled);
        }
    }
}
