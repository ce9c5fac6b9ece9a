using System.Collections;
using System.Collections.Generic;
using DeadlyRun.PlayFabIntegration.PlayFabMessaging;
using DeadlyRun.Utils;
using PlayFab;
using PlayFab.ClientModels;
using UI.Windows.Messages;
using UnityEngine;

namespace DeadlyRun.PlayFabIntegration
{
    /// <summary>
    /// Says whether the back end's events are listened to. A soft reset turns Listen off; the controller of the
    /// reloaded scene turns it on again. While it listens and may show pop-ups, it reads the friends' lobbies every few
    /// seconds: a lobby that holds the player is an invitation, shown once in a message panel under the messages parent.
    /// </summary>
    public class PlayFabListeningController : GameGlobalMonoBehaviour<PlayFabListeningController>
    {
        private const float CheckSeconds = 2f;

        [SerializeField] private MessagePanel messagePanelPrefab;
        [SerializeField] private Transform messagesParent;

        /// <summary>The hosts whose invitation is shown.</summary>
        private readonly HashSet<string> invitingHosts = new HashSet<string>();

        public static bool Listen { get; set; }

        /// <summary>Whether the back end's events may open pop-ups now; screens that must not be interrupted turn it off.</summary>
        public bool CanShowPopUps { get; set; } = true;

        protected override void Init()
        {
            Listen = true;
            StartCoroutine(FindInvitations());
        }

        private IEnumerator FindInvitations()
        {
            while (true)
            {
                yield return new WaitForSeconds(CheckSeconds);
                if (!Listen || !CanShowPopUps || !PlayFabFriendsList.Instance)
                {
                    continue;
                }

                foreach (var friend in PlayFabFriendsList.Instance.Friends)
                {
                    PlayFabClientAPI.GetSharedGroupData(new GetSharedGroupDataRequest { SharedGroupId = friend.PlayFabId, GetMembers = true },
                        lobby => OnLobbyRead(friend, lobby), null);
                }
            }
        }

        /// <summary>Shows a new invitation; a lobby that no longer holds the player lets the next one show.</summary>
        private void OnLobbyRead(PlayFabFriend host, GetSharedGroupDataResult lobby)
        {
            if (!lobby.Members.Contains(PlayFabManager.Instance.PlayFabId))
            {
                invitingHosts.Remove(host.PlayFabId);
            }
            else if (invitingHosts.Add(host.PlayFabId))
            {
                Instantiate(messagePanelPrefab, messagesParent).Init(new PlayFabInvitation(host));
            }
        }
    }
}
