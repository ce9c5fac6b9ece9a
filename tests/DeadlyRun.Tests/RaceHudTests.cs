using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DeadlyRun.Controllers;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.Game.Items.Weapons;
using DeadlyRun.Game.Players;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.Quests;
using DeadlyRun.Tutorial.Triggers;
using DeadlyRun.UI;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Controls;
using DeadlyRun.UI.Game;
using DeadlyRun.UI.Game.Hitlist.HitEvents;
using DeadlyRun.UI.Windows.Abstract;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests;

/// <summary>The race screen in a race scene, for a logged-in player with a fresh profile.</summary>
public class RaceHudTests : PlayerTest
{
    private readonly GameSceneController scene;
    private readonly Animator menu;

    public RaceHudTests()
    {
        Button back;
        using (Engine.CreateAssets()) back = new GameObject("Back", typeof(Image), typeof(Button)).GetComponent<Button>();
        using (Engine.BuildScene())
        {
            menu = Make<MenuFlowController>().GetComponent<Animator>();
            Make<MenuSceneController>().GameMode = new ArenaMode();
            Set(Make<UIBuilder>(), "backgroundButton", back);
            foreach (var parent in new[] { "ModalWindows", "PopUpWindows", "PauseBack", "ErrorCanvas" }) new GameObject(parent);
            scene = Make<GameSceneController>();
            Wire(Make<HUDTimeLine>());
            new GameObject("Referee", typeof(Animator), typeof(Referee));
        }
    }

    private class Missile : MonoBehaviour, ITargetedWeapon
    {
    }

    /// <summary>The race screen, each part a child (a prefab an asset) with its own parts, as the scene file holds it.</summary>
    private GameUIView View()
    {
        GameUIView view;
        using (Engine.BuildScene())
        {
            view = Make<GameUIView>();
            Set(view, "warningSignPrefab", Wire(Asset<WarningSign>()).gameObject);
            Set(view, "QuestPopUpPrefab", Wire(Asset<DeadlyRun.UI.Windows.Quests.QuestPopUpWindow>()).gameObject);
            var levelIndicator = new GameObject("LevelIndicator");
            levelIndicator.SetActive(false);
            Set(view, "levelIndicator", levelIndicator.AddComponent<LevelIndicator>());
            var hitList = new GameObject("HitList").AddComponent<DeadlyRun.UI.Game.Hitlist.HitList>();
            using (Engine.CreateAssets()) new GameObject("Icon", typeof(Image)).transform.SetParent(Set(hitList, "rowPrefab", new GameObject("Row").AddComponent<Text>()).transform);
            Set(view, "hitList", hitList);
            Wire(view);
            Set(Part<Hud>(view, "raceHud"), "hudType", HudType.Race);
            Set(Part<Hud>(view, "mainHud"), "hudType", HudType.Main);
            Part<Hud>(view, "boostersHud").gameObject.SetActive(false);
        }
        Set(scene, "gameUi", view);
        Engine.RunFrame();
        return view;
    }

    private static T Asset<T>() where T : Component
    {
        using (Engine.CreateAssets()) return Make<T>();
    }

    private static T Part<T>(object owner, string field) => (T)Get(owner, field);

    /// <summary>Fills each empty serialized reference with a part of its own; prefabs and windows are assets.</summary>
    private static T Wire<T>(T component) where T : Component
    {
        for (var t = component.GetType(); t.Assembly == typeof(GameUIView).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.GetValue(component) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                var asset = f.Name.EndsWith("Prefab") || typeof(Window).IsAssignableFrom(f.FieldType);
                using (asset ? Engine.CreateAssets() : null)
                {
                    GameObject Part(string name)
                    {
                        var go = new GameObject(name, typeof(CanvasGroup));
                        if (!asset) go.transform.SetParent(component.transform, false);
                        return go;
                    }
                    var type = f.FieldType;
                    Component Add(GameObject go) => go.GetComponent(type) ?? go.AddComponent(type);
                    object value = type == typeof(List<GameObject>) ? Enumerable.Range(0, 3).Select(i => { var go = Part(f.Name + i); go.SetActive(false); return go; }).ToList()
                        : type == typeof(List<Sprite>) ? Enumerable.Range(0, 7).Select(_ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToList()
                        : type == typeof(GameObject) ? Part(f.Name)
                        : typeof(Component).IsAssignableFrom(type) ? Wire(Add(Part(f.Name)))
                        : null;
                    if (value != null) f.SetValue(component, value);
                }
            }
        return component;
    }

    private static PlayerController Racer(string name, bool local, PlayFabFriend user = null)
    {
        var player = new GameObject(name, typeof(Animator), typeof(PlayerController)).GetComponent<PlayerController>();
        var skeleton = new GameObject("Skeleton").AddComponent<PlayerSkeleton>();
        skeleton.transform.SetParent(player.transform);
        skeleton.Head = new GameObject("Head");
        if (local) Set(player, "commandHandler", Make<InputHandler>());
        player.User = user;
        return player;
    }

    private static bool Shown(object view, string part) => (Get(view, part) as GameObject ?? Part<Component>(view, part).gameObject).activeSelf;

    private static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void RaceHudCountsDownSwitchesHudsAndShowsThePlacesOnceThePlayerFinishes()
    {
        var view = View();
        scene.Race = new Race();
        Part<Hud>(view, "raceHud").transform.position = new Vector3(0, 100);
        view.StartNetworkCountdown(10);
        Engine.RunSeconds(1.5f);
        var network = Part<Countdown>(view, "networkCountdown");
        Assert.Equal(("9", true), (Part<Text>(network, "label").text, Shown(view, "networkCountdown")));
        view.StopNetworkCountdown();
        Assert.False(Shown(view, "networkCountdown"));

        view.StartCountdown(5);
        var referee = GameObject.Find("Referee").GetComponent<Animator>();
        var label = Part<Text>(Part<Countdown>(view, "preStartCountdown"), "label");
        Engine.RunSeconds(1.9f);
        Assert.Equal(("4", false), (label.text, referee.GetBool("Start")));
        Engine.RunSeconds(0.2f);
        Assert.Equal(("3", true), (label.text, referee.GetBool("Start")));
        Engine.RunSeconds(3f);
        Assert.False(Shown(view, "preStartCountdown"));

        Assert.False(Shown(view, "pauseButton"));
        view.SwitchToRaceHud();
        Engine.RunSeconds(0.7f);
        Assert.Equal((true, true, -394.5f), (Shown(view, "raceHud"), Shown(view, "pauseButton"), Part<GameObject>(view, "pauseButton").transform.position.y));
        var huds = new List<string>();
        foreach (var type in new[] { HudType.Main, HudType.Race, HudType.None })
        {
            view.ChangeHud(type);
            Engine.RunSeconds(0.4f);
            huds.Add($"{Shown(view, "raceHud")} {Shown(view, "mainHud")}");
        }
        Assert.Equal(new[] { "False True", "True False", "False False" }, huds);

        var avatar = new Texture2D(8, 8);
        var (bob, me, zed) = (Racer("Bob", false, new PlayFabFriend("bob") { fbAvatar = avatar }), Racer("Me", true), Racer("Zed", false));
        view.ShowPlayerFinished(bob, 1, TimeSpan.FromSeconds(65.432));
        Engine.RunFrame();
        var window = Part<Component>(view, "placesWindow");
        Assert.Equal((0, false), (window.GetComponentsInChildren<PlaceEntry>(true).Length, bob.Skeleton.Head.activeSelf));
        view.ShowPlayerFinished(me, 2, TimeSpan.FromSeconds(70));
        view.OnExitGameButtonClicked();
        MenuSceneController.Instance.GameMode = new RaceMode();
        view.ShowPlayerFinished(zed, 3, TimeSpan.FromSeconds(80));
        Engine.RunSeconds(1);

        var rows = window.GetComponentsInChildren<PlaceEntry>();
        Assert.Equal(new[] { "Bob 1:05.43 cups0 avatar add", $"{Profile.Data.DisplayName} 1:10.00 cups1 head mine", "Zed 1:20.00 numbers2 head" },
            rows.Select(r => $"{r.PlayerName.text} {r.PlayerTime.text} " + string.Join(" ", new[] { "cups", "numbers" }.SelectMany(l => Part<List<GameObject>>(r, l)).Where(m => m.activeSelf).Select(m => m.name))
                + (Part<Image>(r, "fbAvatar").sprite?.texture == avatar ? " avatar" : " head")
                + (r.AddButton.gameObject.activeSelf ? " add" : "") + (r.PlayerNameBack.color == r.ColorForLocalPlayer ? " mine" : "")));
        Assert.Equal(me.Skeleton.Head.transform.parent, Part<Transform>(rows[1], "headParent"));
        Assert.Equal((false, false, false, false), (Shown(view, "pauseButton"), Shown(view, "raceHud"), GameObject.Find("PopUpWindows").GetComponentInChildren<ExitWindow>() != null, bob.Skeleton.Head.activeSelf));
    }
}
