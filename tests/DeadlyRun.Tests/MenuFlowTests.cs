/*
 * Builds a menu scene around a MenuFlowController and checks how the menu's parts drive it: next,
 * back, navigation and map buttons, window states, pop-ups and their faders, error, Facebook and
 * message windows, tutorial sequences, and the friends lobby seen from host and guest. The
 * constructor resets the lobby controller and makes a clear background button as an asset. In one
 * scene build it then makes the flow, listening and scene controllers, a UIBuilder holding that
 * button, and the three parents that windows and back buttons are placed under by name. Wire fills
 * a window's non-public GameObject and Text fields with real children, so its code has text to
 * read and write. Open, Leave and Ids edit PlayFab shared groups directly to act as the other side
 * of a lobby.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DeadlyRun.Assets.Source.DeadlyRun.Tutorial.Tools;
using DeadlyRun.Controllers;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.PlayFabIntegration.Lobby;
using DeadlyRun.PlayFabIntegration.PlayFabMessaging;
using DeadlyRun.UI;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.Faders;
using DeadlyRun.UI.States;
using DeadlyRun.UI.States.Logic;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.Abstract.Menu;
using DeadlyRun.UI.Windows.Store;
using PlayFab.ClientModels;
using UI.Windows.Messages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayFab.PlayFabClientAPI;
using Reason = DeadlyRun.PlayFabIntegration.Lobby.PlayFabLobby.DisconectReason;
using Sequence = DeadlyRun.Assets.Source.DeadlyRun.Tutorial.Tools.TutorialShadeSequence;

namespace DeadlyRun.Tests;

/// <summary>The menu's flow, windows, messages, tutorial sequences and friends lobby, for a logged-in player in the menu scene.</summary>
public class MenuFlowTests : PlayerTest
{
    /// <summary>
    /// Its Animator is the menu state machine that the tests read through Menu.
    /// </summary>
    private readonly MenuFlowController flow;

    public MenuFlowTests()
    {
        PlayFabLobbyController.Reset();
        Button background;
        // Made inside CreateAssets, so the UIBuilder gets an asset rather than a scene object;
        // only its colour is changed before use.
        using (Engine.CreateAssets()) background = new GameObject("Back", typeof(Image), typeof(Button)).GetComponent<Button>();
        background.GetComponent<Image>().color = Color.clear;
        using (Engine.BuildScene())
        {
            flow = Make<MenuFlowController>();
            Make<PlayFabListeningController>();
            Make<MenuSceneController>();
            Set(Make<UIBuilder>(), "backgroundButton", background);
            // Windows and back buttons end up under these; Back and the transform.parent.name
            // checks find them by these names.
            foreach (var parent in new[] { "ModalWindows", "PopUpWindows", "PauseBack" }) new GameObject(parent);
        }
    }

    private Animator Menu => flow.GetComponent<Animator>();

    private static GameObject Child(Component parent, string name, params Type[] types)
    {
        var child = new GameObject(name, types);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// Raises the button's onClick listeners directly, without any input events.
    /// </summary>
    private static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    /// <summary>Gives each GameObject and Text field a child of its own, as the scene would.</summary>
    private static T Wire<T>(T component) where T : Component
    {
        // With these flags GetFields returns T's own non-public instance fields and inherited
        // protected or internal ones, but not private fields of base classes.
        foreach (var field in typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            if (field.FieldType == typeof(GameObject) || field.FieldType == typeof(Text))
            {
                var child = Child(component, field.Name, typeof(Text));
                // Every child carries a Text, so a GameObject field also points to an object that
                // Text(owner) can read.
                field.SetValue(component, field.FieldType == typeof(Text) ? child.GetComponent<Text>() : child);
            }
        return component;
    }

    /// <summary>Counts its next and back actions; refuses Next while Refuse is set.</summary>
    private class CountingWindow : Window
    {
        public int Nexts, Backs;
        public bool Refuse;

        protected override void InternalNextAction()
        {
            Nexts++;
            // A refusal sets OnNextClickedActionPerformed to false, which keeps the flow from
            // setting the OnNextClicked trigger, as the first test checks.
            OnNextClickedActionPerformed = !Refuse;
        }

        public override void OnBackAction() => Backs++;
    }

    /// <summary>
    /// Message that counts denials and resolves through Answer, which raises OnAccept or OnDiscard;
    /// the panel tests and the lobby test rely on these events to remove panels.
    /// </summary>
    private class Invite : PlayFabMessage, IVerifyMessage
    {
        public int Denials;
        public Invite() : base("Hi") { }
        public event Action OnAccept, OnDiscard;
        /// <summary>
        /// Returns the pre-increment count as a finished task, so each call is counted at once.
        /// </summary>
        public Task Denial() => Task.FromResult(Denials++);
        public Task Accept() => Task.CompletedTask;
        public void Answer(bool accepted) => (accepted ? OnAccept : OnDiscard)?.Invoke();
    }

    /// <summary>
    /// Builds a window as an asset with a CanvasGroup, an optional PopUpFader and wired fields, for
    /// UIBuilder to instantiate.
    /// </summary>
    private static T Prefab<T>(bool fader = false) where T : Window
    {
        using (Engine.CreateAssets())
        {
            var window = new GameObject("W", typeof(CanvasGroup)).AddComponent<T>();
            if (fader) window.gameObject.AddComponent<PopUpFader>();
            return Wire(window);
        }
    }

    /// <summary>
    /// Finds the first Button anywhere under the named parent, which is the back button a pop-up
    /// placed there.
    /// </summary>
    private static Button Back(string parent) => GameObject.Find(parent).GetComponentInChildren<Button>();

    /// <summary>
    /// Reads the first Text under the owner; for a wired window this is the child made for its
    /// first Text or GameObject field.
    /// </summary>
    private static string Text(Component owner) => owner.GetComponentInChildren<Text>().text;

    /// <summary>
    /// The friends panel shows waitForHost. With two windows shown, next reaches only the top one.
    /// After the refused click and Restore(false), another click no longer reaches the window, so
    /// Nexts stays at 2 and no trigger is set.
    /// </summary>
    [Fact]
    public void NextAndBackReachTheCurrentWindowThenTheStateMachine()
    {
        var next = Wire(Make<NextButton>());
        var friends = Wire(((GameObject)Get(next, "friendsObjects")).AddComponent<FriendsRaceButton>());
        next.ShowStartFriendsPanel(true, true);
        var waiting = ((GameObject)Get(friends, "waitForHost")).activeSelf;
        next.ShowCountdownFriendsPanel();
        Engine.RunSeconds(1.5f);
        Assert.Equal((true, "2"), (waiting, ((Text)Get(friends, "countdown")).text));

        var below = Make<CountingWindow>();
        below.Show();
        var screen = Make<CountingWindow>();
        screen.Show();
        flow.UpdateNextButton("Claim");
        Assert.Equal((false, "Claim"), (friends.gameObject.activeSelf, ((Text)Get(next, "nextText")).text));
        next.OnClick();
        Assert.Equal((1, 0, true), (screen.Nexts, below.Nexts, Menu.GetBool("OnNextClicked")));
        Menu.ResetTrigger("OnNextClicked");
        screen.Refuse = true;
        next.OnClick();
        next.Restore(false);
        next.OnClick();
        Assert.Equal((2, false), (screen.Nexts, Menu.GetBool("OnNextClicked")));

        // Each back click goes to the current window: first the top one, then the one below. After
        // a frame both are destroyed.
        var back = Make<BackButton>();
        Click(back);
        Click(back);
        Engine.RunFrame();
        Assert.Equal((1, 1, true, false), (screen.Backs, below.Backs, Menu.GetBool("OnBackClicked"), screen || below));
    }

    [Fact]
    public void NavigationAndMapButtons()
    {
        var navigation = Make<NavigationButton>();
        var presses = 0;
        navigation.ButtonPressed += () => presses++;
        // Two clicks raise ButtonPressed only once.
        Click(navigation);
        Click(navigation);

        flow.SelectLevel("Level01");
        SelectMapButton map;
        using (Engine.BuildScene()) map = Wire(Make<SelectMapButton>());
        // A click while the HUD is blocked does not set OnSelectLevelClicked; a click after
        // unblocking does. Building the map button after "Level01" was chosen leaves LevelName
        // null and writes "Random map" to the button and to the player's shared group as "level".
        flow.MenuStateMachine.BlockHud();
        map.OnClick();
        var blocked = Menu.GetBool("OnSelectLevelClicked");
        flow.MenuStateMachine.UnblockHud();
        map.OnClick();
        string lobbyLevel = null;
        GetSharedGroupData(new GetSharedGroupDataRequest { SharedGroupId = PlayFabManager.Instance.PlayFabId }, r => lobbyLevel = r.Data["level"].Value, null);
        Assert.Equal((1, null, "Random map", "Random map", false, true), (presses, MenuFlowController.LevelName, Text(map), lobbyLevel, blocked, Menu.GetBool("OnSelectLevelClicked")));
    }

    [Fact]
    public void StatesOpenTheirWindowsCloseThemWhenLeftAndTurnPopUpsOnAndOff()
    {
        var listening = PlayFabListeningController.Instance;
        BankWindow bank;
        using (Engine.CreateAssets()) bank = ShopTests.Bank();
        Menu.AddState("Choose", new ChooseWindowState());
        Menu.AddState("NoAds", Set(Set(new WindowState(), "popUp", true), "prefab", Prefab<NoAdsPopUpWindow>()));
        Menu.AddState("Chest", new GettingChestRewardState());
        Menu.AddState("Bank", Set(new BankWindowState(), "prefab", bank));
        Menu.AddTransition("Choose", "OnNextClicked", "NoAds");
        Menu.AddTransition(null, "AnimationIsOver", "Chest");
        Menu.AddTransition(null, "OnBankClicked", "Bank");
        Menu.AddTransition(null, "OnBackClicked", "Choose");
        var button = Set(Make<BankButton>(), "currency", CurrencyType.Tickets);
        listening.CanShowPopUps = false;
        var seen = new List<string>();
        // Each step is followed by one frame, and the record is pop-up permission, state name,
        // window parent and first text. The trace: the first empty step already turns pop-ups back
        // on in Choose; NoAds opens under PopUpWindows; Chest turns pop-ups off without a window;
        // Bank opens under ModalWindows reading "1000 Coins"; back returns to Choose with the
        // window closed and pop-ups on.
        foreach (var step in new Action[] { () => { }, flow.MenuStateMachine.OnNextClicked, flow.MenuStateMachine.SetAnimationIsOverTrigger, () => Click(button), flow.OnBackClicked })
        {
            step();
            Engine.RunFrame();
            var window = flow.CurrentWindow;
            seen.Add($"{listening.CanShowPopUps} {Menu.currentStateName} {window?.transform.parent.name} {window?.GetComponentInChildren<Text>()?.text}");
        }

        Assert.Equal(new[] { "True Choose  ", "True NoAds PopUpWindows ", "False Chest  ", "True Bank ModalWindows 1000 Coins", "True Choose  " }, seen);
    }

    [Fact]
    public void PopUpsExitPopUpAndBackButtonsWithTheirFaders()
    {
        // The pop-up's back button is dimmed to alpha 0.5 and the pop-up fades in to alpha 1
        // within 0.4 s. The exit pop-up, made once a GameSceneController exists, becomes current
        // under PopUpWindows, with a fully clear back button under PauseBack.
        var popUp = UIBuilder.CreatePopUpWithBackButton(Prefab<NoAdsPopUpWindow>(true));
        var dimmed = Back("PopUpWindows");
        Make<DeadlyRun.UI.Game.GameSceneController>();
        var exit = UIBuilder.CreateExitPopUp(Prefab<ExitWindow>());
        var clear = Back("PauseBack");
        Engine.RunSeconds(0.4f);
        Assert.Equal((0.5f, 1f), (dimmed.GetComponent<Image>().color.a, popUp.GetComponent<CanvasGroup>().alpha));
        Assert.Equal((exit, "PopUpWindows", 0f), (flow.CurrentWindow, exit.transform.parent.name, clear.GetComponent<Image>().color.a));
        // Closing the exit pop-up and clicking the dimmed back button removes the exit pop-up and
        // its back button at once and sets OnBackClicked. The faded pop-up and its back button
        // survive 0.2 s and are gone by 0.45 s.
        exit.Close();
        Click(dimmed);
        Engine.RunSeconds(0.2f);
        Assert.Equal((true, false, true), (popUp && dimmed, exit || clear, Menu.GetBool("OnBackClicked")));
        Engine.RunSeconds(0.25f);
        Assert.False(popUp || dimmed);

        // AddBackButton works for any holder: clicking its first child destroys the modal window
        // and the button within a frame.
        var modal = UIBuilder.CreateWindow(Prefab<NoAdsPopUpWindow>());
        var holder = new GameObject().transform;
        UIBuilder.AddBackButton(holder.gameObject, modal);
        Click(holder.GetChild(0));
        Engine.RunFrame();
        Assert.False(modal || holder.childCount > 0);
    }

    [Fact]
    public void ErrorWindowShowsItsMessageAndResetsTheAppTenSecondsOn()
    {
        // Cleared first, so the asserts see only what this window does.
        AppController.SoftResetExecuted = false;
        var error = UIBuilder.CreatePopUpWithBackButton(Prefab<ErrorWindow>());
        error.message = "Skip";
        Engine.RunFrame();
        Click(Back("PopUpWindows"));
        // Even after the back click, the message stays readable and no reset happens by 9.9 s; the
        // reset has run by 10.1 s.
        Engine.RunSeconds(9.9f);
        Assert.Equal(("Skip", false), (Text(error), AppController.SoftResetExecuted));
        Engine.RunSeconds(0.2f);
        Assert.True(AppController.SoftResetExecuted);
    }

    [Fact]
    public void FacebookSuccessOkRestoresTheParentThenCallsBack()
    {
        var parent = Make<FacebookWindow>();
        parent.gameObject.SetActive(false);
        var success = UIBuilder.CreatePopUpWithBackButton(Prefab<FacebookSuccessWindow>());
        string seen = null;
        // The callback takes a snapshot, so "True True" shows that Ok has reactivated the parent
        // and made it current before calling back. The pop-up is destroyed within a frame.
        success.Init("Ann", parent, () => seen = $"{parent.gameObject.activeSelf} {flow.CurrentWindow == parent}");
        var name = Text(success);
        success.Ok();
        Engine.RunFrame();
        Assert.Equal(("Ann", "True True", false), (name, seen, (bool)success));
    }

    [Fact]
    public void MessagePanelShowsTheMessageOpensItsPopUpAndGoesWhenTheMessageIsAnswered()
    {
        var gone = new List<MessagePanel>();
        var messages = new[] { new Invite(), new Invite() };
        var panels = Array.ConvertAll(messages, message =>
        {
            var panel = Wire(Make<MessagePanel>());
            Set(panel, "removeButton", Child(panel, "Remove", typeof(Button)).transform).Init(message);
            panel.OnDestroyAction += gone.Add;
            return panel;
        });
        // Clicking a panel opens the message pop-up with that panel's message.
        panels[0].OnClick();
        Assert.Equal(("Hi", messages[0], true), (Text(panels[0]), MessagePopUpState.Message, Menu.GetBool("ShowMessagePopUp")));

        // Remove denies once, yet the panel survives 2 s. Answering the message, as a discard or
        // an accept, destroys its panel between 1.4 s and 1.6 s later, and OnDestroyAction reports
        // both panels.
        Click(panels[0].transform.Find("Remove"));
        Engine.RunSeconds(2);
        Assert.Equal((1, 0), (messages[0].Denials, gone.Count));
        messages[0].Answer(false);
        messages[1].Answer(true);
        Engine.RunSeconds(1.4f);
        Assert.True(panels[0] && panels[1]);
        Engine.RunSeconds(0.2f);
        Assert.Equal((false, 2), (panels[0] || panels[1], gone.Count));
    }

    [Fact]
    public void TutorialSequencesListTheirStepsAndTheirHooksReachTheProfileAndTheMenu()
    {
        var all = new[] { Sequence.Chest, Sequence.Weaponry, Sequence.Customize, Sequence.Quests, Sequence.Boosters, Sequence.Arena, Sequence.Pwf };
        // The seven sequences' options, concatenated in this order, equal every
        // TutorialShadeOptions value in enum order, each exactly once.
        Assert.Equal(Enum.GetValues<TutorialShadeOptions>(), all.SelectMany(s => s.Options));

        var menu = MenuSceneController.Instance;
        // Starting Weaponry switches the menu to local game mode; two Chest starts leave one key.
        Sequence.Weaponry.OnStart();
        Sequence.Chest.OnStart();
        Sequence.Chest.OnStart();
        Assert.Equal((true, 1), (menu.IsLocalGameMode, Profile.Inventory.Keys));

        // Completing the first four leaves ShowBoostersInRace off, completing Boosters turns it
        // on, and completing Arena turns IsArenaTutorialAvailable from true to false.
        all.Take(4).ToList().ForEach(s => s.OnComplete());
        var boosters = Profile.Tutorial.ShowBoostersInRace;
        Sequence.Boosters.OnComplete();
        var arena = Profile.Tutorial.IsArenaTutorialAvailable;
        Sequence.Arena.OnComplete();
        Assert.Equal((false, true, true, false), (boosters, Profile.Tutorial.ShowBoostersInRace, arena, Profile.Tutorial.IsArenaTutorialAvailable));
    }

    /// <summary>Opens the player's lobby; a host (not a stranger) invites the logged-in player.</summary>
    private static void Open(string id, bool host)
    {
        // The group id is the opener's own id; only a host adds the logged-in player as a member.
        CreateSharedGroup(new CreateSharedGroupRequest { SharedGroupId = id }, null, null);
        if (host) AddSharedGroupMembers(new AddSharedGroupMembersRequest { SharedGroupId = id, PlayFabIds = Ids(PlayFabManager.Instance.PlayFabId) }, null, null);
    }

    /// <summary>
    /// Host form of Open, usable as the Action passed to AsPlayer.
    /// </summary>
    private static void Open(string id) => Open(id, true);

    /// <summary>
    /// Removes one member from a lobby's shared group directly, as if that player left.
    /// </summary>
    private static void Leave(string lobby, string id) => RemoveSharedGroupMembers(new RemoveSharedGroupMembersRequest { SharedGroupId = lobby, PlayFabIds = Ids(id) }, null, null);

    private static List<string> Ids(string id) => new List<string> { id };

    [Fact]
    public void HostsLobbySeesPlayersJoinAndLeave()
    {
        // Inviting ann raises connected and gives two players after 1.1 s. Removing her from the
        // group raises disconnected and leaves one. After Reset, a fresh Own lobby invites her
        // again and counts two.
        var own = PlayFabLobbyController.Instance.Own;
        var seen = new List<string>();
        own.OnOtherUserConnected += f => seen.Add("+" + f.PlayFabId);
        own.OnOtherUserDisconnected += f => seen.Add("-" + f.PlayFabId);
        var ann = AsPlayer("ann" + Guid.NewGuid(), _ => { });
        own.Invite(ann);
        Engine.RunSeconds(1.1f);
        seen.Add($"{own.Players.Count}");
        Leave(PlayFabManager.Instance.PlayFabId, ann);
        Engine.RunSeconds(1);
        seen.Add($"{own.Players.Count}");
        PlayFabLobbyController.Reset();
        (own = PlayFabLobbyController.Instance.Own).Invite(ann);
        Engine.RunSeconds(1.1f);
        Assert.Equal(new[] { "+" + ann, "2", "-" + ann, "1", "2" }, seen.Append($"{own.Players.Count}"));
    }

    [Fact]
    public void GuestsLobbyReportsTheHostLeavingAMissingLobbyAndAJoinRefused()
    {
        var reasons = new List<Reason>();
        // Three guest joins: a host that opens and then leaves its own group, a host that opens
        // nothing, and a host that opens without inviting. Each reports HostLeft within 1.1 s, and
        // Foreign ends null.
        foreach (var open in new Action<string>[] { id => { Open(id); Leave(id, id); }, _ => { }, id => Open(id, false) })
        {
            PlayFabLobbyController.Instance.Join(AsPlayer("cat" + Guid.NewGuid(), open)).OnDisconnected += reasons.Add;
            Engine.RunSeconds(1.1f);
        }
        Assert.Equal(new[] { Reason.HostLeft, Reason.HostLeft, Reason.HostLeft }, reasons);
        Assert.Null(PlayFabLobbyController.Instance.Foreign);
    }

    [Fact]
    public void InvitedPlayerDeniesOrAcceptsFromThePanelsAndFollowsTheHostIntoTheRace()
    {
        PhotonServer.Reset();
        CustomizeTests.Weapons();
        var level = 0;
        // level becomes 2 once the engine loads scene 2.
        Engine.RegisterScene(2, () => level = 2);
        MessagePanel prefab;
        using (Engine.CreateAssets()) Set(prefab = Wire(Make<MessagePanel>()), "removeButton", Child(prefab, "Remove", typeof(Button)).transform);
        Set(Set(PlayFabListeningController.Instance, "messagePanelPrefab", prefab), "messagesParent", new GameObject().transform);
        var add = Make<AddToFriendsInRaceButton>();
        var names = new[] { "ann", "bob" }.Select(n => n + Guid.NewGuid()).ToList();
        var hosts = names.Select(n => AsPlayer(n, Open)).ToList();
        // Each invite hides the add button. Both other players open groups that list the logged-in
        // player, so after 2.1 s there is one panel per invite, and the first reads names[0]'s
        // invitation.
        hosts.ForEach(id => { add.Init(new PlayFabFriend(id)); add.OnClick(); });
        Make<PlayFabFriendsList>();
        Engine.RunSeconds(2.1f);
        var panels = GameObject.FindObjectsOfType<MessagePanel>();
        Assert.Equal((false, 2, names[0] + " invites you to race"), (add.gameObject.activeSelf, panels.Length, Text(panels[0])));
        // Denying ann's panel removes the player from her group; accepting bob's joins his lobby.
        // After 1.6 s both panels are gone, and the foreign lobby counts two players.
        Click(panels[0].transform.Find("Remove"));
        panels[1].OnClick();
        ((IVerifyMessage)MessagePopUpState.Message).Accept();
        var next = Wire(Make<NextButton>());
        var countdown = (Text)Get(Wire(((GameObject)Get(next, "friendsObjects")).AddComponent<FriendsRaceButton>()), "countdown");
        WeaponryTests.Open(MenuSceneController.Instance.GameMode);
        Engine.RunSeconds(1.6f);
        var invited = true;
        GetSharedGroupData(new GetSharedGroupDataRequest { SharedGroupId = hosts[0], GetMembers = true }, r => invited = r.Members.Contains(PlayFabManager.Instance.PlayFabId), null);
        Assert.Equal((false, false, 2), (panels[0] || panels[1], invited, PlayFabLobbyController.Instance.Foreign.Players.Count));

        // When bob's group names the hidden room R, the countdown reads "2" two seconds later.
        // Three seconds after that, the player is in R and scene 2 has loaded.
        PhotonServer.AddRoom("R", new ExitGames.Client.Photon.Hashtable { { "t", "r" }, { "l", "Level2" } }, visible: false);
        AsPlayer(names[1], id => UpdateSharedGroupData(new UpdateSharedGroupDataRequest { SharedGroupId = id, Data = new Dictionary<string, string> { { "room", "R" } } }, null, null));
        Engine.RunSeconds(2);
        var counted = countdown.text;
        Engine.RunSeconds(3);
        Assert.Equal(("2", "R", 2), (counted, PhotonNetwork.room.name, level));
    }
}
