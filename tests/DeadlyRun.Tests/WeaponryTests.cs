/*
 * Tests the weapon lottery window inside the menu flow. The constructor builds the menu
 * controllers and the next and friends buttons. It also resets the Photon and lobby fakes, makes
 * ads available and finishing, and registers scenes 1 to 3 so a load records its number. Open sets
 * the game mode, builds a WeaponryWindow with a fader and three slots, and shows it. Ads and Drawn
 * flatten each slot's ad lock and weapon sprite into comparable strings.
 */
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.PlayFabIntegration.Lobby;
using DeadlyRun.Tools.Ads;
using DeadlyRun.UI.Components;
using DeadlyRun.UI.States;
using DeadlyRun.UI.Faders;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.UI.Windows.Abstract.Menu;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static DeadlyRun.Tests.CustomizeTests;
using static PlayFab.PlayFabClientAPI;

namespace DeadlyRun.Tests;

/// <summary>The weapon lottery; each level has a scene.</summary>
public class WeaponryTests : PlayerTest
{
    private readonly MenuFlowController flow;
    private readonly NextButton next;
    /// <summary>
    /// Number of the last scene loaded through the registered builders.
    /// </summary>
    private int scene;

    public WeaponryTests()
    {
        flow = Make<MenuFlowController>();
        next = Wire(Make<NextButton>());
        Wire(((GameObject)Get(next, "friendsObjects")).AddComponent<FriendsRaceButton>());
        Make<MenuSceneController>();
        PhotonServer.Reset();
        PlayFabLobbyController.Reset();
        // Weapons comes from CustomizeTests through the static using.
        Weapons();
        (Advertisement.Fill, Advertisement.NextResult) = (true, ShowResult.Finished);
        if (AdController.Video == null) new AdController();
        // Each foreach iteration captures its own i, so each scene records its own number.
        foreach (var i in new[] { 1, 2, 3 }) Engine.RegisterScene(i, () => scene = i);
    }

    internal static WeaponryWindow Open(GameMode mode)
    {
        MenuSceneController.Instance.GameMode = mode;
        var window = Make<WeaponryWindow>();
        Wire(window.gameObject.AddComponent<WeaponryFader>());
        Set(Set(Wire(window), "balls", new List<Rigidbody2D>()), "slots", Enumerable.Range(0, 3).Select(_ => Wire(Make<WeaponSlot>())).ToList());
        window.Show();
        window.Init(2);
        return window;
    }

    private static string Ads(WeaponryWindow window) => string.Join(",", ((List<WeaponSlot>)Get(window, "slots")).Select(s => ((GameObject)Get(s, "adBlock")).activeSelf));

    /// <summary>
    /// A slot with no sprite shows as an empty entry.
    /// </summary>
    private static string Drawn(WeaponryWindow window) => string.Join(",", ((List<WeaponSlot>)Get(window, "slots")).Select(s => ((Image)Get(s, "weapon")).sprite?.name));

    [Fact]
    public void LotteryRerollsForCoinsUnlocksTheExtraSlotForAnAdStartsTheRace()
    {
        var window = Open(new RaceMode());
        // Only the third slot starts locked behind an ad.
        Assert.Equal("False,False,True", Ads(window));
        window.OnClick();
        var seed = Profile.Data.RandomSeed;
        // With no coins the reroll is refused and the seed stays. After 50 coins it rerolls, and
        // the new seed is read.
        window.Reroll();
        Assert.Equal(seed, Profile.Data.RandomSeed);
        Profile.Wallet.AddCurrency(CurrencyType.CoinZ, 50, CurrencyItemType.InApp, "_");
        window.Reroll();
        seed = Profile.Data.RandomSeed;
        window.ShowUnlockWindow();
        // With no ad fill, entering the pop-up state only ends the animation, and the slot stays
        // locked.
        Advertisement.Fill = false;
        new UnlockWeaponSlotPopUpState().OnStateEnter(null, default, 0);
        Assert.Equal((true, "False,False,True"), (flow.GetComponent<Animator>().GetBool("AnimationIsOver"), Ads(window)));
        Advertisement.Fill = true;
        // With fill the ad plays, the third slot unlocks, and the reroll has spent all 50 coins.
        new UnlockWeaponSlotPopUpState().OnStateEnter(null, default, 0);
        Engine.RunSeconds(1.1f);
        var drawn = Drawn(window);
        Assert.Equal((0, "False,False,False"), (Profile.Wallet[CurrencyType.CoinZ], Ads(window)));
        // Going next gives the player the drawn weapons, hides the next button and changes the
        // seed. The room's "l" property is the level for the loaded scene, found at index scene -
        // 1.
        flow.OnNextClicked();
        Engine.RunSeconds(1);
        Assert.Equal((drawn, false, true, PhotonNetwork.room.customProperties["l"]),
            (string.Join(",", Profile.Weapons), next.gameObject.activeSelf, seed != Profile.Data.RandomSeed, MenuFlowController.Levels[scene - 1]));
    }

    [Fact]
    public void SameSeedDrawsTheSameWeaponsAndTheExtraOneNeedsItsSlot()
    {
        var first = Open(new RaceMode());
        first.OnClick();
        var again = Open(new RaceMode());
        flow.OnNextClicked();
        var drawn = Drawn(again);
        // A second window with the same seed draws the same weapons. The player gets all but the
        // last one, whose slot was never unlocked.
        Assert.Equal((Drawn(first), drawn.Remove(drawn.LastIndexOf(','))), (drawn, string.Join(",", Profile.Weapons)));
    }

    [Fact]
    public void FriendsRerollFreeHostSeesPlayersDroppedGuestGetsPopUp()
    {
        var seed = Profile.Data.RandomSeed;
        // In friends mode a reroll with no coins still changes the seed. After inviting ann, the
        // next button becomes active.
        Open(new FriendsMode()).Reroll();
        PlayFabLobbyController.Instance.Own.Invite(AsPlayer("ann", _ => { }));
        Engine.RunSeconds(1.1f);
        Assert.Equal((true, true), (seed != Profile.Data.RandomSeed, Get(next, "isActive")));
        // A guest joins ann's shared group. When ann removes the guest's id from it, the guest
        // window is destroyed and the pop-up reports HostLeft.
        PlayFabLobbyController.Instance.Join(AsPlayer("ann", id => CreateSharedGroup(new CreateSharedGroupRequest { SharedGroupId = id }, null, null)));
        var guest = Open(new FriendsMode());
        AsPlayer("ann", id => RemoveSharedGroupMembers(new RemoveSharedGroupMembersRequest { SharedGroupId = id, PlayFabIds = new List<string> { id } }, null, null));
        Engine.RunSeconds(2);
        Assert.Equal((false, PlayFabLobby.DisconectReason.HostLeft, true),
            ((bool)guest, DisconnectedFromLobbyPopUpWindow.DisconectReason, flow.GetComponent<Animator>().GetBool("ShowLobbyDisconectedPopUp")));
    }
}
