/*
 * Tests of the race screen in a level scene for a fresh profile: the pre-start countdown and
 * places window, the exit pop-up, the boosters HUD, weapon buttons, warnings, quest pop-ups and
 * the hit list. The constructor registers the menu and level scenes through Levels and keeps the
 * menu flow, which the long test uses to start online races. A shared list of strings lets each
 * test collect snapshots and compare them in one assert. The long test also drops the server
 * connection and follows the way back to the menu and the quest counts after a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using static DeadlyRun.Game.Items.PlayerItems.PlayerItemType;
using DeadlyRun.Game.Items.Weapons;
using DeadlyRun.Game.Players;
using DeadlyRun.Game.Players.States;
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
using DeadlyRun.UI.Windows.Quests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeadlyRun.Tests;

/// <summary>The race screen in a level scene, for a player with a fresh profile.</summary>
public class RaceHudTests : RacerTest
{
    /// <summary>
    /// The menu flow built by Levels, used to start races and to read its Animator's exit flag.
    /// </summary>
    private readonly MenuFlowController flow;
    /// <summary>
    /// One line per step, compared at the end. xUnit makes a new class instance per test, so each
    /// test starts with an empty list.
    /// </summary>
    private readonly List<string> seen = new();

    public RaceHudTests() => flow = Levels();

    /// <summary>
    /// An empty weapon type, enough for CreateWarning to follow a moving transform.
    /// </summary>
    private class Rocket : MonoBehaviour, ITargetedWeapon { }

    /// <summary>
    /// Starts an offline race and returns its view only 0.15 s in, before the countdown ends.
    /// </summary>
    private static GameUIView View() => StartRace(0.15f).GameUi;

    /// <summary>
    /// The field may hold a GameObject or a component, whose GameObject is then used. Only the
    /// part's own active flag is read, not its parents'.
    /// </summary>
    private static bool Shown(object owner, string part) => (Get(owner, part) as GameObject ?? Part<Component>(owner, part).gameObject).activeSelf;

    /// <summary>
    /// Invokes the click listeners directly, with no pointer events.
    /// </summary>
    private static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void ARaceFromTheMenuCountsDownShowsThePlacesAndALostConnectionExitsToTheMenuWhereTheNextRacesMatchAndCountTheFinish()
    {
        // true starts an online race, unlike StartRace's offline one. The assert below shows this
        // first race is the tutorial race.
        flow.TryToStartRace(true);
        Engine.RunSeconds(0.1f);
        var scene = GameSceneController.Instance;
        var view = scene.GameUi;
        var players = UnityEngine.Object.FindObjectsOfType<PlayerController>();
        // The assert below checks that the second player found is the local one.
        var (bob, me, zed) = (players[0], players[1], players[2]);
        // The loaded level is the room's "l" property, and of the three spawners only the one with
        // place 1 is activated.
        Assert.Equal((PhotonNetwork.room.customProperties["l"], true, me, "0False 1True 2False"), (scene.LoadedLevel, scene.Race is TutorialRace, scene.LocalPlayer,
            string.Join(" ", UnityEngine.Object.FindObjectsOfType<PlayerSpawner>().Select(s => $"{s.Place}{s.IsActivated}"))));
        var referee = GameObject.Find("Referee").GetComponent<Animator>();
        var label = Part<Text>(Get(view, "preStartCountdown"), "label");
        // Snapshots at 0.1, 2.1 and 3.2 s. The label reads 3 and then 1, and the referee's Start
        // flag is already set at the first snapshot. Only at 3.2 s is the countdown hidden, Bob
        // running and the race HUD shown.
        foreach (var wait in new[] { 0.1f, 2f, 1.1f })
        {
            Engine.RunSeconds(wait);
            seen.Add($"{label.text} {referee.GetBool("Start")} {Shown(view, "preStartCountdown")} {bob.CurrentState.StateType} {Shown(view, "raceHud")}");
        }
        Engine.RunSeconds(1);
        Assert.Equal(new[] { "3 True True PrepareState False", "1 True True PrepareState False", "1 True False RunState True" }, seen);
        Assert.Equal((true, -494.5f), (Shown(view, "pauseButton"), Part<GameObject>(view, "pauseButton").transform.position.y));

        // Bob gets a back-end friend with an avatar, so his row shows the avatar and the add
        // button, which the other rows do not.
        bob.User = new PlayFabFriend("bob") { fbAvatar = new Texture2D(8, 8) };
        var window = Part<Component>(view, "placesWindow");
        // The racers finish half a second apart, so their times differ by 0.50. An exit click
        // after each finish must not open the pop-up, as the null check after the loop shows.
        // After Bob's finish no place rows exist yet and his head is hidden.
        foreach (var racer in new[] { bob, me, zed })
        {
            racer.ChangeState(new FinishState());
            Engine.RunSeconds(0.5f);
            view.OnExitGameButtonClicked();
            if (racer == bob) Assert.Equal((0, false), (window.GetComponentsInChildren<PlaceEntry>(true).Length, bob.Skeleton.Head.activeSelf));
            else MenuSceneController.Instance.GameMode = new RaceMode();
        }
        // Name, time, marker, avatar, add button, highlight.
        Assert.Equal(new[] { "Bob 0:01.20 cups0 True True False", $"{Profile.Data.DisplayName} 0:01.70 cups1 False False True", "Zed 0:02.20 numbers2 False False False" },
            window.GetComponentsInChildren<PlaceEntry>().Select(r => $"{r.PlayerName.text} {r.PlayerTime.text} "
                + string.Concat(new[] { "cups", "numbers" }.SelectMany(l => Part<List<GameObject>>(r, l)).Where(m => m.activeSelf).Select(m => m.name))
                + $" {Shown(r, "fbAvatar")} {Shown(r, "AddButton")} {r.PlayerNameBack.color == r.ColorForLocalPlayer}"));
        // Once all racers finish, the local player's head shows and both the pause button and the
        // race HUD are hidden.
        Assert.Equal((true, false, false, null), (me.Skeleton.Head.activeSelf, Shown(view, "pauseButton"), Shown(view, "raceHud"), ExitPopUp()));

        // The error text appears two frames after the connection drops.
        PhotonServer.DropConnection();
        Engine.RunFrames(2);
        Assert.Equal("The connection to the game server was lost", GameObject.Find("ErrorCanvas").GetComponentInChildren<Text>().text);
        // The time scale is set to 0.5 first, so the later check that it is 1 shows that leaving
        // restores it. The 10.5 s run lets the exit reach the menu without a soft reset in the
        // log.
        Time.timeScale = 0.5f;
        UnityEngine.Object.FindObjectOfType<ErrorWindow>().Exit();
        Engine.RunSeconds(10.5f);
        Assert.True(GameObject.Find("Menu") && Time.timeScale == 1 && flow.GetComponent<Animator>().GetBool("OnExitClicked") && !Engine.Logs.Contains("Soft Resetting Application"));
        seen.Clear();
        // Worked example: with place 1, Skip(1).Take(1) finishes only the second racer found, the
        // local one. With place 2, Skip(0).Take(2) finishes the first two, so the local player
        // comes second. The counts 1 1 and then 2 1 show one win from two finishes.
        foreach (var place in new[] { 1, 2 })
        {
            flow.TryToStartRace(true);
            Engine.RunSeconds(3.2f);
            scene = GameSceneController.Instance;
            foreach (var racer in UnityEngine.Object.FindObjectsOfType<PlayerController>().Skip(2 - place).Take(place)) racer.ChangeState(new FinishState());
            Engine.RunFrame();
            // Clicking the first modal window's button leaves the result screen for the menu.
            Click(GameObject.Find("ModalWindows").GetComponentInChildren<Window>());
            Engine.RunFrame();
            // Waits on the login synchronously, since this test is not async. The counts read
            // after it come from the back end.
            Reload().Wait();
            seen.Add($"{scene.LoadedLevel == (string)PhotonNetwork.room.customProperties["l"]} {scene.Race.GetType().Name} {(bool)GameObject.Find("Menu")} {Profile.Quests.RacesFinished} {Profile.Quests.Wins}");
        }
        Assert.Equal(new[] { "True Race True 1 1", "True Race True 2 1" }, seen);
    }

    private static ExitWindow ExitPopUp() => UnityEngine.Object.FindObjectOfType<ExitWindow>();

    [Fact]
    public void ExitPopUpCancelsClosesAndLeavesTheTutorialRaceThenTheRaceForTheMenu()
    {
        // The trigger is kept across scene loads, so the final check can show that leaving the
        // tutorial race destroyed it.
        var trigger = Make<TutorialTrigger>();
        UnityEngine.Object.DontDestroyOnLoad(trigger);
        for (var race = 0; race < 2; race++)
        {
            var view = View();
            var close = new GameObject("Close", typeof(Button), typeof(CloseExitWindowButton));
            // Three ways to shut the pop-up: Cancel, the close button, and Exit followed by Close
            // with the time scale at 0. Each must leave no pop-up after one frame.
            foreach (var shut in new Action[] { () => ExitPopUp().Cancel(), () => Click(close.transform), () => { Time.timeScale = 0; ExitPopUp().Exit(); ExitPopUp().Close(); } })
            {
                view.OnExitGameButtonClicked();
                seen.Add($"{Shown(ExitPopUp(), "simpleText")} {Shown(ExitPopUp(), "tutorialText")}");
                shut();
                Engine.RunFrame();
                Assert.Null(ExitPopUp());
            }
        }
        // Distinct leaves one line per race: the tutorial text in the first race, the simple text
        // in the second.
        Assert.Equal(new[] { "False True", "True False" }, seen.Distinct());
        // After both races are left, one finished race is counted, the time scale is 1, the menu
        // is reached, the trigger is gone and the race tutorial is complete.
        Assert.Equal((1, 1f, true, false, true), (Profile.Quests.RacesFinished, Time.timeScale, flow.GetComponent<Animator>().GetBool("OnExitClicked") && GameObject.Find("Menu"), (bool)trigger, Profile.Tutorial.IsRaceTutorialComplete));
    }

    [Fact]
    public void BoostersHudShowsOnlyWhereTheProfileAllowsOutsideTheTutorialRace()
    {
        // Three profile states, each given a new race: fresh, race tutorial skipped, and boosters
        // tutorial completed.
        foreach (var step in new Action[] { () => { }, Profile.Tutorial.OnRaceTutorialSkip, Profile.Tutorial.OnBoostersTutorialComplete })
        {
            step();
            var view = View();
            seen.Add($"{Shown(view, "boostersHud")} {Shown(view, "pauseButton")}");
        }
        // The fresh profile shows neither part. After the skip the pause button shows, and the
        // boosters HUD shows only after the boosters step.
        Assert.Equal(new[] { "False False", "False True", "True True" }, seen);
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
        // Records each icon's index in the button's sprite list, or -1 when the icon is hidden.
        void Icons() => seen.Add(string.Join(" ", new[] { "firstIcon", "secondIcon" }.Select(i => Shown(button, i) ? icons.IndexOf(Part<Image>(button, i).sprite) : -1)));
        var use = Part<Button>(button, "useButton");
        // Missile and Fish show icons 1 and 2. Of the two quick clicks on use only one is
        // reported. Switching swaps the icons, and a pair with None as its second weapon hides the
        // second icon.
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

        // The sign is kept inside the 200 by 100 border: a missile at x 500 puts it at x 100, half
        // the width. A missile at (50, -80) clamps y to -50, half the height.
        Part<RectTransform>(view, "warningBorder").sizeDelta = new Vector2(200, 100);
        var missile = Make<Rocket>();
        missile.transform.position = new Vector3(500, 20);
        view.CreateWarning(Make<Transform>(), missile);
        var sign = view.GetComponentInChildren<WarningSign>().transform;
        Assert.Equal(new Vector3(100, 20), sign.position);
        missile.transform.position = new Vector3(50, -80);
        Engine.RunFrame();
        Assert.Equal(new Vector3(50, -50), sign.position);
        // Destroying the missile removes its sign on the next frame.
        UnityEngine.Object.DestroyImmediate(missile);
        Engine.RunFrame();
        Assert.False(sign);

        // The pop-up shows quest progress as "2/3" and is destroyed within about four seconds.
        view.ShowPopUp(new Quest("Win", 2, 3));
        var quest = view.GetComponentInChildren<QuestPopUpWindow>();
        Assert.Equal("2/3", Part<Text>(quest, "progress").text);
        Engine.RunSeconds(4.1f);
        Assert.False(quest);

        // The hit-list row joins the two names with " > " and shows the given sprite on its Icon
        // child.
        view.ProcessHitEvent(new HitEvent("Bob", "Me", icons[5]));
        var row = Part<Component>(view, "hitList").GetComponentInChildren<Text>();
        Assert.Equal(("Bob > Me", icons[5]), (row.text, row.GetComponentInChildren<Image>().sprite));
    }
}
