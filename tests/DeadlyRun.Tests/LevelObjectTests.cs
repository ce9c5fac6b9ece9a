using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Game.Players.States;
using DeadlyRun.Tools;
using DeadlyRun.UI.Game.Items;
using UnityAnalyticsHeatmap;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    public class LevelObjectTests : RacerTest
    {
        private static SpriteRenderer AddPart(SlidingObstacleDitch ditch, string field)
        {
            var part = new GameObject(field).AddComponent<SpriteRenderer>();
            part.sprite = Sprite.Create(new Texture2D(144, 10), new Rect(0, 0, 144, 10), Vector2.zero);
            part.transform.SetParent(ditch.transform);
            Set(ditch, field, part);
            return part;
        }

        [Fact]
        public void A_respwaner_moves_a_touching_player_to_its_portal_or_the_first_and_logs_when_there_is_none_and_the_heatmap_hears_the_local_player()
        {
            Levels();
            HeatmapEvent.Sent.Clear();
            var scene = StartRace(3.3f);
            var player = scene.LocalPlayer;
            var body = new GameObject("Body", typeof(BoxCollider2D));
            body.transform.SetParent(player.transform);
            var respwaner = Make<Respwaner>();
            void Touch() => respwaner.SendMessage("OnTriggerEnter2D", body.GetComponent<Collider2D>());

            foreach (var racer in Object.FindObjectsOfType<PlayerController>())
            {
                racer.HandleCommand(new JumpBeginCommand());
                racer.Fall(true);
            }
            Touch();
            Assert.Contains(Engine.Logs, log => log.Contains("No RespawnPortal for Respwaner in level " + scene.LoadedLevel));
            Make<RespawnPortal>().transform.position = new Vector3(1f, 2f);
            Touch();
            Assert.Equal(new Vector3(1f, 2f), player.transform.position);
            Assert.Equal(StateType.IdleState, player.CurrentState.StateType);
            respwaner.Portal = Make<RespawnPortal>();
            respwaner.Portal.transform.position = new Vector3(5f, 6f);
            Touch();
            Assert.Equal(new Vector3(5f, 6f), player.transform.position);
            Assert.Equal("Run Jump Fall Fall Respawning Respawned Respawn Respawning Respawned Respawn", string.Join(" ", HeatmapEvent.Sent.Select(e => e.Name)));
            Assert.Equal((new Vector3(5f, 6f), true), (HeatmapEvent.Sent[8].Position, HeatmapEvent.Sent[2].Options["obstacle"]));
            Assert.Contains((string)HeatmapEvent.Sent[8].Options["level"], MenuFlowController.Levels);
        }

        [Fact]
        public void A_sliding_obstacle_lays_itself_out_for_its_width_and_slides_across_and_back()
        {
            var ditch = Make<SlidingObstacleDitch>();
            var left = AddPart(ditch, "leftPart");
            var middle = AddPart(ditch, "middlePart");
            AddPart(ditch, "rightPart").transform.localScale = new Vector3(0.5f, 1, 1);
            var slider = Make<MovingItem>();
            var obstacle = Set(Set(Make<SlidingObstacle>(), "ditch", ditch), "slider", slider);
            obstacle.Width = 5f;
            obstacle.Time = 2f;

            Engine.RunFrame();
            Assert.Equal(-1.42f, left.transform.localPosition.x, 3);
            Assert.Equal(1.42f, middle.transform.localScale.x, 3);
            Assert.Equal(-1.7f, slider.transform.localPosition.x, 3);
            Engine.RunSeconds(2f);
            Assert.Equal(1.7f, slider.transform.localPosition.x, 3);
            Engine.RunSeconds(2f);

            Assert.Equal(-1.7f, slider.transform.localPosition.x, 3);
        }

        [Fact]
        public void A_level_border_is_at_its_world_height()
        {
            var border = Make<LevelBorder>();
            border.transform.SetParent(new GameObject("Level") { transform = { position = new Vector3(0f, 10f) } }.transform);
            border.transform.localPosition = new Vector3(3f, -2f);

            Assert.Equal(8f, border.Y);
        }

        [Fact]
        public void A_player_spawner_activates_and_takes_its_place_number_over_rpc()
        {
            PlayerSpawner spawner;
            using (Engine.BuildScene())
            {
                spawner = new GameObject("Spawner", typeof(PhotonView)).AddComponent<PlayerSpawner>();
                spawner.Spinner1 = new GameObject("Spinner1");
                spawner.Spinner2 = new GameObject("Spinner2");
                spawner.DirtLarge = new GameObject("DirtLarge");
                spawner.DirtSmall = new GameObject("DirtSmall");
                new[] { spawner.Spinner1, spawner.Spinner2, spawner.DirtLarge }.ToList().ForEach(o => o.SetActive(false));
            }

            Assert.True(spawner.Spinner1.activeSelf ^ spawner.Spinner2.activeSelf);
            Assert.False(spawner.IsNumberSetUp);
            spawner.Activate();
            spawner.SetNumber(3);

            Assert.True(spawner.IsActivated && spawner.DirtLarge.activeSelf);
            Assert.False(spawner.Spinner1.activeSelf || spawner.Spinner2.activeSelf);
            Assert.Equal(3, spawner.Place);
        }

        [Fact]
        public void A_fall_and_an_eaten_item_play_their_animations_and_the_players_sounds()
        {
            var clip = AudioClip.Create("Clip", 100, 1, 100, false);
            var root = new GameObject("Player", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(PlayerSounds));
            Set(Set(root.GetComponent<PlayerSounds>(), "fallClips", new List<AudioClip> { clip }), "eatClips", new List<AudioClip> { clip });
            var animator = new GameObject("Model").AddComponent<Animator>();
            animator.transform.SetParent(root.transform);
            animator.AddState("Idle");
            animator.AddState("Fall", new PlayerFallState());
            animator.AddState("Eat", new PlayerEatState());
            animator.AddTransition(null, "Fall", "Fall");
            animator.AddTransition(null, "Eat", "Eat");
            var player = root.AddComponent<PlayerController>();
            var sources = root.GetComponents<AudioSource>();
            Engine.RunFrame();

            player.Fall(false);
            player.Stomach.Eat();
            Engine.RunFrames(2);

            Assert.Equal(new[] { clip }, sources[0].oneShots);
            Assert.Equal(new[] { clip }, sources[2].oneShots);
        }
    }
}
