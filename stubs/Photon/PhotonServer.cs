// Stands in for the Photon cloud's game server, the side the host (a test or the example) sees: the rooms every
// player's client finds there, how long a connection takes to reach the lobby, and room creations it refuses.
// PhotonNetwork is the player's client of it.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class PhotonServer
{
    /// <summary>The rooms, oldest first.</summary>
    public static readonly List<Room> Rooms = new List<Room>();

    /// <summary>Frames a connection takes to reach the lobby; negative: it never does.</summary>
    public static int LobbyFrames = 1;

    /// <summary>The next this many room creations fail, as on a full server.</summary>
    public static int RefusedCreates;

    /// <summary>Puts another player's room, with that player in it, on the server.</summary>
    public static Room AddRoom(string name, Hashtable properties, bool open = true, bool visible = true, byte maxPlayers = 4)
    {
        var room = new Room(name, properties, open, visible, maxPlayers);
        room.players.Add("another player");
        Rooms.Add(room);
        return room;
    }

    /// <summary>The player's connection drops: it is out of its room, and PUN reports the disconnect.</summary>
    public static void DropConnection() => PhotonNetwork.Drop();

    /// <summary>A fresh server, and a fresh client of it.</summary>
    public static void Reset()
    {
        Rooms.Clear();
        LobbyFrames = 1;
        RefusedCreates = 0;
        PhotonNetwork.Reset();
    }
}
