using DeadlyRun.Core.Players;
using DeadlyRun.PlayFabIntegration;
using JetBrains.Annotations;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    /// <summary>The add-to-friends button of a race result row: shown only for another player the back end knows.</summary>
    public class AddToFriendsInRaceButton : MonoBehaviour
    {
        private PlayFabFriend user;

        /// <summary>A null user (a player the back end doesn't know) or the local player hides the button.</summary>
        public void Init(PlayFabFriend user)
        {
            this.user = user;
            gameObject.SetActive(user != null && user.PlayFabId != PlayFabManager.Instance?.PlayFabId);
        }

        /// <summary>Adds the row's player to the friends list on the back end, and hides the button.</summary>
        [UsedImplicitly]
        public void OnClick()
        {
            PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendPlayFabId = user.PlayFabId }, null, Profile.LogError);
            gameObject.SetActive(false);
        }
    }
}
