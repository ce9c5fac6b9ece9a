/*
 * Drives MatchMaker.Make for each race type and checks where the player ends up. The outcomes are
 * a private offline room, an open room joined or created by type letter and level, a hidden
 * friends room whose name goes to the player's lobby, or an error after refused creates or a lobby
 * timeout. The constructor resets PhotonServer and PlayFabLobbyController, so rooms, refusal
 * counts and lobbies from one test never reach the next. Each test first seeds rooms or failure
 * settings, then calls the Make helper, which records what the callbacks deliver and advances the
 * engine clock so the asynchronous steps finish before the asserts.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.Network.NetworkApplications;
using DeadlyRun.PlayFabIntegration.Lobby;
using ExitGames.Client.Photon;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;
using static PlayFab.PlayFabClientAPI;

namespace DeadlyRun.Tests;

/// <summary>MatchMaker.Make for a logged-in player, over the game server's stand-in with the rooms a test puts there.</summary>
public class MatchMakingTests : PlayerTest
{
    /// <summary>
    /// Level list given to every MatchMaker. The offline and friends-host tests only check that the
    /// chosen level is in this list, while the Arena row asking for "L9", which is not in it, still
    /// gets "L9" back.
    /// </summary>
    private static readonly List<string> Levels = new List<string> { "L1", "L2", "L3" };
    /// <summary>
    /// Set only by the success callback in Make, together with level; both stay null when
    /// matchmaking fails.
    /// </summary>
    private PhotonNetworkApplication app;
    /// <summary>
    /// Set only by the failure callback; the tests that succeed expect it to remain null.
    /// </summary>
    private string level, error;

    public MatchMakingTests()
    {
        PhotonServer.Reset();
        PlayFabLobbyController.Reset();
    }

    /// <summary>
    /// Room properties as MatchMaker matches them: "t" is the race-type letter and "l" the level
    /// name. The theory pairs Tutorial with "p", Multi with "r" and Arena with "a", and the friends
    /// tests use "r".
    /// </summary>
    private static Hashtable Props(string type, string level) => new Hashtable { { "t", type }, { "l", level } };

    /// <summary>
    /// Runs a new MatchMaker and then the engine for the given seconds (one by default), so the
    /// callbacks have fired before the caller asserts.
    /// </summary>
    private void Make(RaceType type, string strLevel = null, bool offline = false, float seconds = 1)
    {
        new MatchMaker(Levels, type, strLevel, offline).Make((a, l) => (app, level) = (a, l), e => error = e);
        Engine.RunSeconds(seconds);
    }

    /// <summary>
    /// Switches the menu scene to friends mode, which RaceType.Friends needs; the flow controller
    /// is made before the scene controller.
    /// </summary>
    private static void PlayWithFriends()
    {
        Make<MenuFlowController>();
        Make<MenuSceneController>().GameMode = new FriendsMode();
    }

    [Fact]
    public void OfflineGetsARoomOfItsOwnWithAFittingLevel()
    {
        Make(RaceType.Multi, offline: true);
        Assert.True(app.EventListener);
        Assert.Contains(level, Levels);
        Assert.Equal((1, PhotonNetwork.room.name), (PhotonNetwork.room.playerCount, Profile.Data.LastRoomName));
        Assert.Empty(PhotonServer.Rooms);
    }

    /// <summary>
    /// Rows, traced. A closed room and a room of another type must never be picked. Tutorial and
    /// Multi with no level join the open L2 room, giving two players. Arena asking for L3 joins the
    /// L3 room. Arena asking for L9 finds no match, so it creates an open, visible room and is
    /// alone in it.
    /// </summary>
    [Theory]
    [InlineData(RaceType.Tutorial, "p", null, true, "L2")]
    [InlineData(RaceType.Multi, "r", null, true, "L2")]
    [InlineData(RaceType.Arena, "a", "L3", true, "L3")]
    [InlineData(RaceType.Arena, "a", "L9", false, "L9")]
    public void OnlineJoinsAnOpenRoomOfItsTypeAndLevelOrCreatesAnOpenOne(RaceType type, string letter, string strLevel, bool joins, string expected)
    {
        PhotonServer.AddRoom("closed", Props(letter, "L2"), open: false);
        PhotonServer.AddRoom("other type", Props("x", "L2"));
        PhotonServer.AddRoom("L2 room", Props(letter, "L2"));
        PhotonServer.AddRoom("L3 room", Props(letter, "L3"));
        Make(type, strLevel);
        var room = PhotonNetwork.room;
        Assert.Equal((expected, room.name, letter, expected, true, joins ? 2 : 1),
            (level, Profile.Data.LastRoomName, room.customProperties["t"], room.customProperties["l"], room.open && room.visible, room.playerCount));
    }

    /// <summary>
    /// No room is seeded, so the host creates one and publishes its 16-character name as the own
    /// lobby's roomName. The room is open but not visible, and LastRoomName stays null.
    /// </summary>
    [Fact]
    public void FriendsHostCreatesAHiddenRoomAndTellsItsLobby()
    {
        PlayWithFriends();
        Make(RaceType.Friends);
        var room = PhotonNetwork.room;
        Assert.Equal((room.name, 16, true, false, "r", level), (PlayFabLobbyController.Instance.Own.roomName, room.name.Length, room.open,
            room.visible, room.customProperties["t"], room.customProperties["l"]));
        Assert.Contains(level, Levels);
        Assert.Null(Profile.Data.LastRoomName);
    }

    [Fact]
    public void FriendsGuestJoinsTheHostsRoom()
    {
        PlayWithFriends();
        PhotonServer.AddRoom("HOSTROOM", Props("r", "L2"), visible: false);
        // The callback receives the host's id and, acting as that player, writes a "room" entry
        // naming HOSTROOM into the host's shared group; the 1.1 s run lets the joined lobby pick
        // it up before Make.
        PlayFabLobbyController.Instance.Join(AsPlayer("host" + Guid.NewGuid(), id =>
        {
            CreateSharedGroup(new CreateSharedGroupRequest { SharedGroupId = id }, null, null);
            UpdateSharedGroupData(new UpdateSharedGroupDataRequest { SharedGroupId = id, Data = new Dictionary<string, string> { { "room", "HOSTROOM" } } }, null, null);
        }));
        Engine.RunSeconds(1.1f);
        Make(RaceType.Friends);
        Assert.Equal(("HOSTROOM", 2, "L2"), (PhotonNetwork.room.name, PhotonNetwork.room.playerCount, level));
    }

    /// <summary>
    /// RefusedCreates sets how many creates the server rejects. With 2, nothing has arrived at 1.9
    /// s and the retry has succeeded by 2.4 s. With 3, the error comes in that same window and app
    /// stays null.
    /// </summary>
    [Theory]
    [InlineData(2, null)]
    [InlineData(3, "Create Room Failed 3 times in row.")]
    public void AFailedCreateIsRetriedAfterASecondAndFailsOnTheThirdTry(int refused, string expected)
    {
        PhotonServer.RefusedCreates = refused;
        Make(RaceType.Arena, seconds: 1.9f);
        Assert.True(app == null && error == null);
        Engine.RunSeconds(0.5f);
        Assert.Equal((expected, expected == null), (error, app != null));
    }

    [Fact]
    public void FailsWhenTheLobbyIsNotReachedIn30Seconds()
    {
        // With LobbyFrames at -1 the lobby is not reached, so the error comes between 29.9 s and
        // 30.1 s.
        PhotonServer.LobbyFrames = -1;
        Make(RaceType.Multi, seconds: 29.9f);
        Assert.Null(error);
        Engine.RunSeconds(0.2f);
        Assert.Equal(("It did not happen to enter the lobby.", null), (error, app));
    }
}
