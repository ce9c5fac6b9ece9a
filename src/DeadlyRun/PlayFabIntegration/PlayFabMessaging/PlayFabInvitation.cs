using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DeadlyRun.Core.Players;
using DeadlyRun.Game;
using DeadlyRun.Menu.Controllers;
using DeadlyRun.PlayFabIntegration.Lobby;
using PlayFab;
using PlayFab.ClientModels;

namespace DeadlyRun.PlayFabIntegration.PlayFabMessaging
{
    /// <summary>
    /// A friend's invitation to the friend's lobby: the host made the player a member of its lobby. Accepting joins the
    /// lobby for a race with friends; denying leaves the lobby, which withdraws the invitation.
    /// </summary>
    public class PlayFabInvitation : PlayFabMessage, IVerifyMessage
    {
        private readonly string hostId;

        public PlayFabInvitation(PlayFabFriend host) : base(string.Format(L10n.Localize("{0} invites you to race"), host.DisplayName))
        {
            hostId = host.PlayFabId;
        }

        public event Action OnAccept;
        public event Action OnDiscard;

        public Task Accept()
        {
            MenuSceneController.Instance.GameMode = new FriendsMode();
            PlayFabLobbyController.Instance.Join(hostId);
            OnAccept?.Invoke();
            return Task.CompletedTask;
        }

        public Task Denial()
        {
            PlayFabClientAPI.RemoveSharedGroupMembers(new RemoveSharedGroupMembersRequest { SharedGroupId = hostId, PlayFabIds = new List<string> { PlayFabManager.Instance.PlayFabId } },
                result => OnDiscard?.Invoke(), Profile.LogError);
            return Task.CompletedTask;
        }
    }
}
