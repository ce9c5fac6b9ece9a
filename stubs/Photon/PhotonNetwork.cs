// Stands in for Photon PUN classic's PhotonNetwork, Room, RoomOptions, TypedLobby and MatchmakingMode: the player's
// client of the game server (PhotonServer). A request is answered on a later frame, when PUN's own object
// (PhotonHandler) dispatches the answers, while the message queue runs. As in PUN, each result is a message sent to
// every active MonoBehaviour: OnJoinedLobby, OnJoinedRoom, and OnPhotonRandomJoinFailed, OnPhotonJoinRoomFailed or
// OnPhotonCreateRoomFailed with the error's code and message (object[]).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;

public static class PhotonNetwork
{
    private static readonly List<(int frame, Action answer)> answers = new List<(int, Action)>();
    private static PhotonHandler handler;

    public static string playerName { get; set; }

    /// <summary>Offline, a random join makes a room for the player alone, on no server.</summary>
    public static bool offlineMode { get; set; }

    public static bool insideLobby { get; private set; }

    public static bool autoCleanUpPlayerObjects { get; set; } = true;

    /// <summary>While false, answers wait undelivered.</summary>
    public static bool isMessageQueueRunning { get; set; } = true;

    /// <summary>The room the player is in, or null.</summary>
    public static Room room { get; private set; }

    /// <summary>Connects afresh, leaving any room; the lobby is reached PhotonServer.LobbyFrames frames later.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        room?.players.Remove(playerName);
        if (room?.playerCount == 0) PhotonServer.Rooms.Remove(room);
        room = null;
        insideLobby = false;
        if (PhotonServer.LobbyFrames >= 0) Answer(() => { insideLobby = true; Send("OnJoinedLobby"); }, PhotonServer.LobbyFrames);
        return true;
    }

    public static bool JoinRandomRoom() => JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, TypedLobby.Default, null);

    /// <summary>Joins the oldest open, visible room with space, the expected properties and max players (0: any).</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType,
        TypedLobby typedLobby, string sqlLobbyFilter)
    {
        if (offlineMode) return Answer(() => Enter(new Room("offline room", new Hashtable(), false, false, 1)));
        return insideLobby && Answer(() =>
        {
            var found = PhotonServer.Rooms.FirstOrDefault(r => r.open && r.visible && r.HasSpace
                && (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers)
                && (expectedCustomRoomProperties ?? new Hashtable()).All(p => Equals(r.customProperties[p.Key], p.Value)));
            if (found == null) Fail("OnPhotonRandomJoinFailed", 32760, "No match found");
            else Enter(found);
        });
    }

    /// <summary>Joins the room of that name, which must exist, be open and have space; invisible ones too.</summary>
    public static bool JoinRoom(string roomName)
    {
        return insideLobby && Answer(() =>
        {
            var found = PhotonServer.Rooms.Find(r => r.name == roomName);
            if (found == null || !found.open || !found.HasSpace) Fail("OnPhotonJoinRoomFailed", 32758, "Game does not exist, is closed or is full");
            else Enter(found);
        });
    }

    /// <summary>Creates the room and joins it; a null name gets one from the server. A taken name is refused.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return insideLobby && Answer(() =>
        {
            if (PhotonServer.Rooms.Exists(r => r.name == roomName))
            {
                Fail("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist.");
            }
            else if (PhotonServer.RefusedCreates > 0)
            {
                PhotonServer.RefusedCreates--;
                Fail("OnPhotonCreateRoomFailed", 32762, "Server full");
            }
            else
            {
                var created = new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions.customRoomProperties ?? new Hashtable(),
                    roomOptions.isOpen, roomOptions.isVisible, roomOptions.maxPlayers);
                PhotonServer.Rooms.Add(created);
                Enter(created);
            }
        });
    }

    /// <summary>Delivers the answers that are due, while the message queue runs.</summary>
    internal static void Dispatch()
    {
        foreach (var due in answers.Where(a => a.frame <= Time.frameCount).ToList())
        {
            if (!isMessageQueueRunning) return;
            answers.Remove(due);
            due.answer();
        }
    }

    /// <summary>The connection drops: no room and no lobby, and OnDisconnectedFromPhoton comes next.</summary>
    internal static void Drop()
    {
        room?.players.Remove(playerName);
        room = null;
        insideLobby = false;
        Answer(() => Send("OnDisconnectedFromPhoton"));
    }

    internal static void Reset()
    {
        answers.Clear();
        playerName = null;
        room = null;
        offlineMode = insideLobby = false;
        autoCleanUpPlayerObjects = isMessageQueueRunning = true;
    }

    private static bool Answer(Action answer, int frames = 1)
    {
        if (!handler)
        {
            handler = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
            Object.DontDestroyOnLoad(handler);
        }

        answers.Add((Time.frameCount + frames, answer));
        return true;
    }

    private static void Enter(Room joined)
    {
        joined.players.Add(playerName);
        room = joined;
        insideLobby = false;
        Send("OnJoinedRoom");
    }

    private static void Fail(string message, short code, string text) => Send(message, new object[] { code, text });

    private static void Send(string message, object arg = null)
    {
        foreach (var target in Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).Distinct().ToList())
        {
            target.SendMessage(message, arg);
        }
    }
}

/// <summary>A room on the game server.</summary>
public class Room
{
    internal readonly List<string> players = new List<string>();

    internal Room(string name, Hashtable properties, bool open, bool visible, byte maxPlayers)
    {
        this.name = name;
        customProperties = new Hashtable();
        foreach (var p in properties) customProperties.Add(p.Key, p.Value);
        this.open = open;
        this.visible = visible;
        this.maxPlayers = maxPlayers;
    }

    public string name { get; }
    public Hashtable customProperties { get; }

    /// <summary>Random joins pick only open, visible rooms.</summary>
    public bool open { get; }
    public bool visible { get; }

    /// <summary>0: no limit.</summary>
    public byte maxPlayers { get; }
    public int playerCount => players.Count;
    internal bool HasSpace => maxPlayers == 0 || playerCount < maxPlayers;
}

public class RoomOptions
{
    public bool isOpen = true;
    public bool isVisible = true;
    public byte maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public enum MatchmakingMode : byte
{
    FillRoom
}
