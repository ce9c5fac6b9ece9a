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
        /// <summary>A race scene's jump button: its input, its press handler and the art it punches.</summary>
        private static (InputHandler input, PressUnpressHandler press, GameObject art) JumpButton()
        {
            var parts = (Make<InputHandler>(), Make<PressUnpressHandler>(), new GameObject("Art"));
            Make<GameSceneController>();
            using (Engine.BuildScene())
            {
                Set(Set(Set(Make<JumpButton>(), "inputHandler", parts.Item1), "longPress", parts.Item2), "buttonArt", parts.Item3);
            }

            return parts;
        }

        [Fact]
        public void Pressing_the_jump_button_jumps_the_local_player_and_the_button_punches()
        {
            var (input, press, art) = JumpButton();
            var player = GameSceneController.Instance.LocalPlayer = Running(input);

            press.OnPointerDown(null);
            Engine.RunFrames(2);

            Assert.Equal(StateType.JumpState, player.CurrentState.StateType);
            Assert.True(art.transform.localPosition.y < 0f);
        }

        [Fact]
        public void The_jump_button_and_Space_hand_out_commands_once_each_the_latest_only()
        {
            var (input, press, _) = JumpButton();

            press.OnPointerDown(null);
            Assert.IsType<JumpBeginCommand>(input.HandleInput());
            Assert.Null(input.HandleInput());
            press.OnPointerUp(null);
            Assert.IsType<JumpEndCommand>(input.HandleInput());
            Input.PressKey(KeyCode.Space);
            Engine.RunFrame();
            Assert.IsType<JumpBeginCommand>(input.HandleInput());
            Input.ReleaseKey(KeyCode.Space);
            Engine.RunFrame();
            Assert.IsType<JumpEndCommand>(input.HandleInput());
            input.JumpBegin();
            input.JumpEnd();

            Assert.IsType<JumpEndCommand>(input.HandleInput());
        }

        [Fact]
        public void The_run_button_slides_in_with_food_out_while_eating_is_blocked_and_a_click_empties_the_stomach()
        {
            var player = Running();
            var button = new GameObject("RunButton", typeof(RectTransform)).AddComponent<RunButton>();
            Set(button, "brainAnimator", Make<Animator>());
            Engine.RunFrame();
            button.Subscribe(player);
            float X() => button.transform.localPosition.x;

            player.Stomach.Eat();
            Engine.RunSeconds(1f);
            Assert.Equal(0f, X());
            button.OnClick();
            Engine.RunSeconds(1.5f);
            Assert.Equal(0, player.Stomach.Count);
            Assert.Equal(-500f, X());
            player.Stomach.Eat();
            Engine.RunSeconds(1f);

            Assert.Equal(0f, X());
        }

        [Fact]
        public void The_stomach_indicator_fills_with_the_stomach()
        {
            var player = Running();
            var indicator = Make<StomachIndicator>();
            var liquid = new GameObject("Liquid", typeof(RectTransform)).AddComponent<Image>();
            var edge = new GameObject("Edge", typeof(RectTransform)).AddComponent<Image>();
            liquid.sprite = Sprite.Create(new Texture2D(100, 300), new Rect(0, 0, 100, 300), new Vector2(0.5f, 0.5f));
            Set(indicator, "liquid", liquid);
            Set(indicator, "liquidEdge", edge);
            Set(indicator, "content", new GameObject("Content").transform);
            indicator.Subscribe(player);

            player.Stomach.Eat();
            player.Stomach.Eat();
            Engine.RunSeconds(1.1f);

            Assert.Equal(2f / 3f, liquid.fillAmount, 3);
            Assert.Equal(0.5f, edge.rectTransform.anchoredPosition.y, 3);
        }

        [Fact]
        public void The_big_number_shows_the_place_clamped_and_gold_for_first()
        {
            var number = Make<BigNumberForPlace>();
            number.NumberImage = Make<Image>();
            number.Numbers = Enumerable.Range(0, 5).Select(i => Sprite.Create(null, new Rect(), Vector2.zero)).ToList();

            number.SetNumber(7, colorize: true);
            Assert.Same(number.Numbers[4], number.NumberImage.sprite);
            Assert.Equal(Color.white, number.NumberImage.color);
            number.SetNumber(1, animate: true, colorize: true);
            Assert.Same(number.Numbers[0], number.NumberImage.sprite);
            Assert.Equal((Color)new Color32(255, 217, 0, 255), number.NumberImage.color);
            number.SetNumber(0);

            Assert.False(number.NumberImage.enabled);
        }
    }
}
