using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Core.Players;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Utils;

namespace DeadlyRun.PlayFabIntegration.Lobby
{
    /// <summary>
    /// A friends lobby, kept on the back end as a shared group named by its host's id: its members are the players,
    /// "level" is the host's map and "room" the race's room once the host starts it. Every client reads the group
    /// each second and reports who joined and left; a guest is disconnected when the race starts or the host leaves.
    /// </summary>
    public class PlayFabLobby
    {
        public enum DisconectReason
        {
            /// <summary>The host started the race, in roomName.</summary>
            RaceStart,
            /// <summary>The player left.</summary>
            Self,
            /// <summary>The host left, or the lobby couldn't be reached or didn't take the player.</summary>
            HostLeft
        }

        private const float RefreshSeconds = 1f;
        private const string LevelKey = "level";
        private const string RoomKey = "room";

        private readonly string hostId;
        private readonly string playerId;

        /// <summary>The room of the race the host started; null before.</summary>
        public string roomName;

        public event Action<PlayFabFriend> OnOtherUserConnected;
        public event Action<PlayFabFriend> OnOtherUserDisconnected;
        public event Action<DisconectReason> OnDisconnected;

        /// <summary>
        /// Joins the lobby of the given host; the player's own lobby is made first when it's new. A guest joins where the
        /// host invited it; a join that fails is reported by the first read, once the caller has subscribed.
        /// </summary>
        internal PlayFabLobby(string hostId)
        {
            this.hostId = hostId;
            playerId = PlayFabManager.Instance.PlayFabId;
            Players.Add(new PlayFabFriend(playerId));
            IsConnected = true;
            if (IsOwn)
            {
                PlayFabClientAPI.CreateSharedGroup(new CreateSharedGroupRequest { SharedGroupId = hostId }, null, null);
            }

            PlayFabClientAPI.AddSharedGroupMembers(new AddSharedGroupMembersRequest { SharedGroupId = hostId, PlayFabIds = new List<string> { playerId } },
                null, Profile.LogError);
            Coroutiner.StartGlobalCoroutine(Refresh());
        }

        /// <summary>Everyone in the lobby, the player and the host included.</summary>
        public List<PlayFabFriend> Players { get; } = new List<PlayFabFriend>();

        internal bool IsConnected { get; private set; }

        private bool IsOwn => hostId == playerId;

        /// <summary>Sets the host's map; a new choice also ends a race started before.</summary>
        public void UpdateLevelName(string levelName)
        {
            Write(new Dictionary<string, string> { { LevelKey, levelName }, { RoomKey, null } });
        }

        /// <summary>The host starts the race in the given room, and the guests follow.</summary>
        public void RaceStart(string roomName)
        {
            this.roomName = roomName;
            Write(new Dictionary<string, string> { { RoomKey, roomName } });
        }

        /// <summary>The host invites a friend: it makes the friend a member of its lobby, which the friend's client reads.</summary>
        public void Invite(string friendId)
        {
            PlayFabClientAPI.AddSharedGroupMembers(new AddSharedGroupMembersRequest { SharedGroupId = hostId, PlayFabIds = new List<string> { friendId } },
                null, Profile.LogError);
        }

        /// <summary>
        /// Leaves the lobby, once, and raises OnDisconnected with the reason. The host stays in its own lobby, which only
        /// members may add it back to, and lets the others go.
        /// </summary>
        public void Disconect(DisconectReason reason)
        {
            if (!IsConnected)
            {
                return;
            }

            IsConnected = false;
            var leaving = IsOwn ? Players.Select(p => p.PlayFabId).Where(id => id != playerId).ToList() : new List<string> { playerId };
            PlayFabClientAPI.RemoveSharedGroupMembers(new RemoveSharedGroupMembersRequest { SharedGroupId = hostId, PlayFabIds = leaving },
                null, Profile.LogError);
            OnDisconnected?.Invoke(reason);
        }

        private IEnumerator Refresh()
        {
            while (IsConnected)
            {
                yield return new WaitForSeconds(RefreshSeconds);
                if (IsConnected)
                {
                    PlayFabClientAPI.GetSharedGroupData(new GetSharedGroupDataRequest { SharedGroupId = hostId, GetMembers = true }, Read, OnError);
                }
            }
        }

        private void Read(GetSharedGroupDataResult group)
        {
            if (!IsOwn && group.Data.TryGetValue(RoomKey, out var room))
            {
                roomName = room.Value;
                Disconect(DisconectReason.RaceStart);
                return;
            }

            if (!group.Members.Contains(hostId) || !group.Members.Contains(playerId))
            {
                Disconect(DisconectReason.HostLeft);
                return;
            }

            foreach (var gone in Players.Where(p => !group.Members.Contains(p.PlayFabId)).ToList())
            {
                Players.Remove(gone);
                OnOtherUserDisconnected?.Invoke(gone);
            }

            foreach (var id in group.Members.Where(id => Players.All(p => p.PlayFabId != id)))
            {
                var friend = new PlayFabFriend(id);
                Players.Add(friend);
                OnOtherUserConnected?.Invoke(friend);
            }
        }

        private void Write(Dictionary<string, string> data)
        {
            PlayFabClientAPI.UpdateSharedGroupData(new UpdateSharedGroupDataRequest { SharedGroupId = hostId, Data = data }, null, Profile.LogError);
        }

        /// <summary>A guest who can't reach the host's lobby is out of it; the player's own lobby logs the error.</summary>
        private void OnError(PlayFabError error)
        {
            if (IsOwn)
            {
                Profile.LogError(error);
            }
            else
            {
                Disconect(DisconectReason.HostLeft);
            }
        }
    }
}
