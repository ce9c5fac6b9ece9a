using System;
using System.Collections.Generic;
using DeadlyRun.Core.Players;
using DeadlyRun.Utils;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace DeadlyRun.PlayFabIntegration
{
    /// <summary>
    /// The logged-in player's friends on the back end, each loaded with the public part of the profile. Loaded after
    /// every profile load (and at once when the profile is already there).
    /// </summary>
    public class PlayFabFriendsList : GameGlobalMonoBehaviour<PlayFabFriendsList>
    {
        private List<PlayFabFriend> friends = new List<PlayFabFriend>();

        protected override void Init()
        {
            Profile.OnLoadComplete += Load;
            if (Profile.Data != null)
            {
                Load();
            }
        }

        /// <summary>The friends loaded.</summary>
        public IEnumerable<PlayFabFriend> Friends => friends;

        /// <summary>The friend with the id, or null for a player who isn't one.</summary>
        public PlayFabFriend GetFriend(string playFabId) => friends.Find(f => f.PlayFabId == playFabId);

        private async void Load()
        {
            if (!this)
            {
                Profile.OnLoadComplete -= Load;
                return;
            }

            try
            {
                var result = await PlayFabManager.Call<GetFriendsListRequest, GetFriendsListResult>(PlayFabClientAPI.GetFriendsList,
                    new GetFriendsListRequest());
                var loaded = new List<PlayFabFriend>();
                foreach (var info in result.Friends)
                {
                    var friend = new PlayFabFriend(info.FriendPlayFabId);
                    await friend.InitAsync();
                    loaded.Add(friend);
                }

                friends = loaded;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
