/*
 * Base for tests that need a race. It builds the menu's global objects and registers scenes that
 * the test engine creates on each load. Levels builds the menu and registers the menu and three
 * level scenes, and StartRace starts a race from the menu. LevelScene assembles each level with
 * Asset and Wire, which fill a component's serialized references by reflection so the game code
 * finds each part it reads. Part casts what Get returns for a named field, so tests can reach the
 * same parts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DeadlyRun.Controllers;
using DeadlyRun.Game;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.Commands;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.UI;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Controls;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Hitlist;
using DeadlyRun.UI.Windows.Quests;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Tests
{
    /// <summary>Tests with a player: a fresh profile, the configs loaded, and the player's Animator keeping its triggers.</summary>
    public abstract class RacerTest : PlayerTest
    {
        /// <summary>A player at the origin, just sent running, polling the given input.</summary>
        protected static PlayerController Running(CommandHandler input = null)
        {
            // The handler is set by reflection before RunCommand, so the first command the player
            // handles is already the run.
            var player = new GameObject("Player", typeof(Animator), typeof(PlayerController)).GetComponent<PlayerController>();
            Set(player, "commandHandler", input);
            player.HandleCommand(new RunCommand());
            return player;
        }

        /// <summary>
        /// Reads the trigger as a bool; this works because the test Animator keeps triggers set.
        /// </summary>
        protected static bool Triggered(PlayerController player, string trigger) => player.GetComponent<Animator>().GetBool(trigger);

        /// <summary>
        /// The menu's global objects for an arena race, scene 0 (a "Menu" object), and each level's scene as its file
        /// holds it: canvases, the race screen, the progress line, the referee, and the racers Bob, Me (on the jump
        /// button's input) and Zed, each with a heatmap collector and a spawner.
        /// </summary>
        protected static MenuFlowController Levels()
        {
            MenuFlowController flow;
            // The server is reset before the menu is built, so each test's races start from a
            // fresh server.
            PhotonServer.Reset();
            // Objects made inside BuildScene form the menu's global objects. The UI builder's
            // background button is made as an asset.
            using (Engine.BuildScene())
            {
                flow = Make<MenuFlowController>();
                Make<MenuSceneController>().GameMode = new ArenaMode();
                Set(Make<UIBuilder>(), "backgroundButton", Asset<Image>().gameObject.AddComponent<Button>());
            }
            // Scene 0 is the menu, and scenes 1 to 3 are levels rebuilt by LevelScene on each
            // load.
            Engine.RegisterScene(0, () => new GameObject("Menu"));
            for (var i = 1; i < 4; i++) Engine.RegisterScene(i, LevelScene);
            return flow;
        }

        /// <summary>Starts an offline race from the menu and runs the given seconds.</summary>
        protected static GameSceneController StartRace(float seconds)
        {
            // false asks for an offline race. The seconds should pass the countdown when a test
            // needs the race running.
            MenuFlowController.Instance.TryToStartRace(false);
            Engine.RunSeconds(seconds);
            return GameSceneController.Instance;
        }

        private static void LevelScene()
        {
            // Parents that the windows and the error canvas find by name.
            foreach (var parent in new[] { "ModalWindows", "PopUpWindows", "PauseBack", "ErrorCanvas" }) new GameObject(parent);
            var view = Make<GameUIView>();
            Set(view, "warningSignPrefab", Asset<WarningSign>().gameObject);
            Set(view, "QuestPopUpPrefab", Asset<QuestPopUpWindow>().gameObject);
            Set(view, "levelIndicator", Asset<LevelIndicator>());
            var row = Asset<Text>();
            // The row prefab gets an Icon child with an Image, where a hit-list row shows its
            // sprite.
            using (Engine.CreateAssets()) new GameObject("Icon", typeof(Image)).transform.SetParent(row.transform);
            Set(view, "hitList", Set(Make<HitList>(), "rowPrefab", row));
            // The steps after Wire adjust parts it created: HUD types, the boosters HUD hidden, a
            // button on the faded back, and a 100 by 300 liquid sprite for the stomach fill.
            Wire(view);
            Set(Part<Hud>(view, "raceHud"), "hudType", HudType.Race);
            Set(Part<Hud>(view, "mainHud"), "hudType", HudType.Main);
            Part<Hud>(view, "boostersHud").gameObject.SetActive(false);
            Part<Window>(view, "fadedBackPrefab").gameObject.AddComponent<Button>();
            Part<Image>(Get(view, "stomachIndicator"), "liquid").sprite = Sprite.Create(new Texture2D(100, 300), new Rect(0, 0, 100, 300), new Vector2(0.5f, 0.5f));
            Set(Make<GameSceneController>(), "gameUi", view);
            Wire(Make<HUDTimeLine>());
            new GameObject("Referee", typeof(Animator), typeof(Referee));
            foreach (var name in new[] { "Bob", "Me", "Zed" })
            {
                var player = new GameObject(name, typeof(Animator), typeof(PlayerController), typeof(Skeleton), typeof(HeatmapCollector)).GetComponent<PlayerController>();
                player.Skeleton.Head = new GameObject("Head");
                // Only Me reads the jump button's input handler, which makes the jump button drive
                // the local player.
                if (name == "Me") Set(player, "commandHandler", Get(Part<JumpButton>(view, "jumpButton"), "inputHandler"));
                // One spawner per racer, three in all.
                Wire(new GameObject("Spawner", typeof(PhotonView)).AddComponent<PlayerSpawner>());
            }
        }

        protected static T Asset<T>() where T : Component
        {
            // Made while asset creation is on, so the component stays out of the scene and can
            // serve as a prefab.
            using (Engine.CreateAssets()) return Wire(Make<T>());
        }

        protected static T Part<T>(object owner, string field) => (T)Get(owner, field);

        /// <summary>Gives each empty serialized reference a part of its own; prefabs and windows are assets.</summary>
        protected static T Wire<T>(T component) where T : Component
        {
            // Walks up the base types only while they belong to the game's assembly, so Unity's
            // own base classes are skipped.
            for (var t = component.GetType(); t.Assembly == typeof(GameUIView).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fills only empty fields that Unity would serialize: public ones or ones
                    // marked SerializeField. Fields already set keep their values.
                    if (f.GetValue(component) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    // A field is an asset when its name ends in Prefab or its type is a Window.
                    // Its part is then made as an asset with no parent.
                    var (type, asset) = (f.FieldType, f.Name.EndsWith("Prefab") || typeof(Window).IsAssignableFrom(f.FieldType));
                    // A null using is allowed. The scope closes at the end of each field's
                    // iteration.
                    using var scope = asset ? Engine.CreateAssets() : null;
                    GameObject Part(string name, bool active = true)
                    {
                        var go = new GameObject(name, typeof(RectTransform), typeof(CanvasGroup));
                        go.transform.SetParent(asset ? null : component.transform, false);
                        go.SetActive(active);
                        return go;
                    }
                    // Lists of GameObjects get three inactive children named after the field plus
                    // an index. Sprite lists get seven 1x1 sprites and GameObjects one active
                    // part. Component fields get a part with that component, wired in turn, so
                    // nested references fill depth first; other types stay null.
                    f.SetValue(component, type == typeof(List<GameObject>) ? Enumerable.Range(0, 3).Select(i => Part(f.Name + i, false)).ToList()
                        : type == typeof(List<Sprite>) ? Enumerable.Range(0, 7).Select(_ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToList()
                        : type == typeof(GameObject) ? Part(f.Name)
                        : typeof(Component).IsAssignableFrom(type) && Part(f.Name) is var go ? Wire(go.GetComponent(type) ?? go.AddComponent(type))
                        : null);
                }
            return component;
        }
    }
}
