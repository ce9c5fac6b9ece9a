using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DeadlyRun.Controllers;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using static DeadlyRun.Game.Items.PlayerItems.PlayerItemType;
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
using DeadlyRun.UI.Game.Hitlist;
using DeadlyRun.UI.Game.Hitlist.HitEvents;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.Quests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests;

/// <summary>The race screen in a race scene, for a player with a fresh profile.</summary>
public class RaceHudTests : PlayerTest
{
    private readonly GameSceneController scene;
    private readonly Animator menu;
    private readonly List<string> seen = new();

    public RaceHudTests()
    {
        using (Engine.BuildScene())
        {
            menu = Make<MenuFlowController>().GetComponent<Animator>();
            Make<MenuSceneController>().GameMode = new ArenaMode();
            Set(Make<UIBuilder>(), "backgroundButton", Asset<Image>().gameObject.AddComponent<Button>());
            foreach (var parent in new[] { "ModalWindows", "PopUpWindows", "PauseBack", "ErrorCanvas" }) new GameObject(parent);
            scene = Make<GameSceneController>();
            Wire(Make<HUDTimeLine>());
            new GameObject("Referee", typeof(Animator), typeof(Referee));
        }
    }

    private class Rocket : MonoBehaviour, ITargetedWeapon { }

    /// <summary>The race screen as the scene file holds it.</summary>
    private GameUIView View()
    {
        GameUIView view;
        using (Engine.BuildScene())
        {
            view = Make<GameUIView>();
            Set(view, "warningSignPrefab", Asset<WarningSign>().gameObject);
            Set(view, "QuestPopUpPrefab", Asset<QuestPopUpWindow>().gameObject);
            Set(view, "levelIndicator", Asset<LevelIndicator>());
            var row = Asset<Text>();
            using (Engine.CreateAssets()) new GameObject("Icon", typeof(Image)).transform.SetParent(row.transform);
            Set(view, "hitList", Set(Make<HitList>(), "rowPrefab", row));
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
        using (Engine.CreateAssets()) return Wire(Make<T>());
    }

    private static T Part<T>(object owner, string field) => (T)Get(owner, field);

    private static bool Shown(object owner, string part) => (Get(owner, part) as GameObject ?? Part<Component>(owner, part).gameObject).activeSelf;

    private static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    /// <summary>Gives each empty serialized reference a part of its own; prefabs and windows are assets.</summary>
    private static T Wire<T>(T component) where T : Component
    {
        for (var t = component.GetType(); t.Assembly == typeof(GameUIView).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.GetValue(component) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                var (type, asset) = (f.FieldType, f.Name.EndsWith("Prefab") || typeof(Window).IsAssignableFrom(f.FieldType));
                using var scope = asset ? Engine.CreateAssets() : null;
                GameObject Part(string name, bool active = true)
                {
                    var go = new GameObject(name, typeof(CanvasGroup));
                    go.transform.SetParent(asset ? null : component.transform, false);
                    go.SetActive(active);
                    return go;
                }
                f.SetValue(component, type == typeof(List<GameObject>) ? Enumerable.Range(0, 3).Select(i => Part(f.Name + i, false)).ToList()
                    : type == typeof(List<Sprite>) ? Enumerable.Range(0, 7).Select(_ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToList()
                    : type == typeof(GameObject) ? Part(f.Name)
                    : typeof(Component).IsAssignableFrom(type) && Part(f.Name) is var go ? Wire(go.GetComponent(type) ?? go.AddComponent(type))
                    : null);
            }
        return component;
    }

    [Fact]
    public void RaceHudCountsDownSwitchesHudsAndShowsThePlacesOnceThePlayerFinishes()
    {
        var view = View();
        scene.Race = new Race();
        view.StartNetworkCountdown(10);
        Engine.RunSeconds(1.5f);
        Assert.Equal("9", Part<Text>(Get(view, "networkCountdown"), "label").text);
        view.StopNetworkCountdown();
        Assert.False(Shown(view, "networkCountdown"));

        view.StartCountdown(5);
        var referee = GameObject.Find("Referee").GetComponent<Animator>();
        var label = Part<Text>(Get(view, "preStartCountdown"), "label");
        foreach (var wait in new[] { 1.9f, 0.2f, 3f })
        {
            Engine.RunSeconds(wait);
            seen.Add($"{label.text} {referee.GetBool("Start")} {Shown(view, "preStartCountdown")}");
        }

        view.SwitchToRaceHud();
        Engine.RunSeconds(0.7f);
        Assert.Equal((true, -494.5f), (Shown(view, "pauseButton"), Part<GameObject>(view, "pauseButton").transform.position.y));
        foreach (var type in new[] { HudType.Main, HudType.Race, HudType.None })
        {
            view.ChangeHud(type);
            Engine.RunSeconds(0.4f);
            seen.Add($"{Shown(view, "raceHud")} {Shown(view, "mainHud")}");
        }
        Assert.Equal(new[] { "4 False True", "3 True True", "1 True False", "False True", "True False", "False False" }, seen);

        PlayerController Racer(string name)
        {
            var player = new GameObject(name, typeof(Animator), typeof(PlayerController), typeof(Skeleton)).GetComponent<PlayerController>();
            player.Skeleton.Head = new GameObject("Head");
            return player;
        }
        var (bob, me, zed) = (Racer("Bob"), Set(Racer("Me"), "commandHandler", Make<InputHandler>()), Racer("Zed"));
        bob.User = new PlayFabFriend("bob") { fbAvatar = new Texture2D(8, 8) };
        view.ShowPlayerFinished(bob, 1, TimeSpan.FromSeconds(65.432));
        var window = Part<Component>(view, "placesWindow");
        Assert.Equal((0, false), (window.GetComponentsInChildren<PlaceEntry>(true).Length, bob.Skeleton.Head.activeSelf));
        view.ShowPlayerFinished(me, 2, TimeSpan.FromSeconds(70));
        view.OnExitGameButtonClicked();
        MenuSceneController.Instance.GameMode = new RaceMode();
        view.ShowPlayerFinished(zed, 3, TimeSpan.FromSeconds(80));
        // Name, time, marker, avatar, add button, highlight.
        Assert.Equal(new[] { "Bob 1:05.43 cups0 True True False", $"{Profile.Data.DisplayName} 1:10.00 cups1 False False True", "Zed 1:20.00 numbers2 False False False" },
            window.GetComponentsInChildren<PlaceEntry>().Select(r => $"{r.PlayerName.text} {r.PlayerTime.text} "
                + string.Concat(new[] { "cups", "numbers" }.SelectMany(l => Part<List<GameObject>>(r, l)).Where(m => m.activeSelf).Select(m => m.name))
                + $" {Shown(r, "fbAvatar")} {Shown(r, "AddButton")} {r.PlayerNameBack.color == r.ColorForLocalPlayer}"));
        Assert.Equal((true, false, null), (me.Skeleton.Head.activeSelf, Shown(view, "pauseButton"), ExitPopUp()));
    }

    private static ExitWindow ExitPopUp() => UnityEngine.Object.FindObjectOfType<ExitWindow>();

    [Fact]
    public void ExitPopUpCancelsClosesAndLeavesTheRace()
    {
        var view = View();
        var close = new GameObject("Close", typeof(Button), typeof(CloseExitWindowButton));
        var trigger = Make<TutorialTrigger>();
        foreach (var race in new[] { new Race(), new TutorialRace() })
        {
            scene.Race = race;
            foreach (var shut in new Action[] { () => ExitPopUp().Cancel(), () => Click(close.transform), () => { Time.timeScale = 0; ExitPopUp().Exit(); ExitPopUp().Close(); } })
            {
                view.OnExitGameButtonClicked();
                seen.Add($"{Shown(ExitPopUp(), "simpleText")} {Shown(ExitPopUp(), "tutorialText")}");
                shut();
                Engine.RunFrame();
                Assert.Null(ExitPopUp());
            }
        }
        Assert.Equal(new[] { "True False", "False True" }, seen.Distinct());
        Assert.Equal((1, 1f, true, false, true), (Profile.Quests.RacesFinished, Time.timeScale, menu.GetBool("OnExitClicked") && menu.GetBool("OnRaceComplete"), (bool)trigger, Profile.Tutorial.IsRaceTutorialComplete));

        view.OnErrorOccured("Lost");
        Assert.Equal("Lost", GameObject.Find("ErrorCanvas").GetComponentInChildren<ErrorWindow>().message);
    }

    [Fact]
    public void BoostersHudShowsOnlyWhereTheProfileAllowsOutsideTheTutorialRace()
    {
        var notYet = View();
        scene.Race = new Race();
        Engine.RunFrame();
        Profile.Tutorial.OnBoostersTutorialComplete();
        var allowed = View();
        scene.Race = new TutorialRace();
        var tutorial = View();
        Assert.Equal(new[] { "False False", "True True", "False True" },
            new[] { notYet, allowed, tutorial }.Select(v => $"{Shown(v, "boostersHud")} {Shown(v, "pauseButton")}"));
    }

    [Fact]
    public void WeaponButtonsWarningsQuestPopUpsAndHits()
    {
        var view = View();
        view.WeaponClicked += () => seen.Add("use");
        view.SwitchWeaponsClicked += () => seen.Add("switch");
        view.Init(0, 100);
        var button = Part<WeaponButton>(view, "weaponButton");
        var icons = Part<List<Sprite>>(button, "icons");
        void Icons() => seen.Add(string.Join(" ", new[] { "firstIcon", "secondIcon" }.Select(i => Shown(button, i) ? icons.IndexOf(Part<Image>(button, i).sprite) : -1)));
        var use = Part<Button>(button, "useButton");
        view.ChangeWeapon(new(Missile, Fish));
        Icons();
        Click(use);
        Click(use);
        view.SwitchWeapons();
        Icons();
        Click(Part<Button>(button, "switchButton"));
        view.ChangeWeapon(new(Lego, None), true);
        Icons();
        Click(use);
        Assert.Equal(new[] { "1 2", "use", "2 1", "switch", "3 -1", "use" }, seen);

        Part<RectTransform>(view, "warningBorder").sizeDelta = new Vector2(200, 100);
        var missile = Make<Rocket>();
        missile.transform.position = new Vector3(500, 20);
        view.CreateWarning(Make<Transform>(), missile);
        var sign = view.GetComponentInChildren<WarningSign>().transform;
        Assert.Equal(new Vector3(100, 20), sign.position);
        missile.transform.position = new Vector3(50, -80);
        Engine.RunFrame();
        Assert.Equal(new Vector3(50, -50), sign.position);
        UnityEngine.Object.DestroyImmediate(missile);
        Engine.RunFrame();
        Assert.False(sign);

        view.ShowPopUp(new Quest("Win", 2, 3));
        var quest = view.GetComponentInChildren<QuestPopUpWindow>();
        Assert.Equal("2/3", Part<Text>(quest, "progress").text);
        Engine.RunSeconds(4.1f);
        Assert.False(quest);

        view.ProcessHitEvent(new HitEvent("Bob", "Me", icons[5]));
        var row = Part<Component>(view, "hitList").GetComponentInChildren<Text>();
        Assert.Equal(("Bob > Me", icons[5]), (row.text, row.GetComponentInChildren<Image>().sprite));
    }
}
