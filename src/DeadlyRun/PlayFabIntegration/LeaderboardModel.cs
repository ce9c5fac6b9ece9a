/*
 * Builds a two-part leaderboard from the PlayFab "Experience" statistic: a top list and, when the
 * player falls outside the first 18 ranks, a window of entries around the player. Each PlayFab
 * callback request is wrapped in a TaskCompletionSource so the update can await requests in turn.
 * Every ranked id is turned into a PlayFabFriend, reusing friends-list entries and the local
 * profile where possible. The update replaces the lists rather than editing them, and then raises
 * LeaderboardUpdated with the new top list.
 */
using DeadlyRun.Utils;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using DeadlyRun.Core.Players;

namespace DeadlyRun.PlayFabIntegration
{
    public class LeaderboardModel
    {
        /// <summary>
        /// Created lazily on first access to Instance, and never replaced afterwards.
        /// </summary>
        private static LeaderboardModel instance;
        public static LeaderboardModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LeaderboardModel();
                }
                return instance;
            }
        }

        /// <summary>
        /// Replaced by a new list on every update, so a reference taken earlier keeps showing the
        /// old entries.
        /// </summary>
        private List<PlayFabFriend> top = new List<PlayFabFriend>();
        /// <summary>
        /// Get List instance
        /// </summary>
        public List<PlayFabFriend> Top { get { return top; } }

        /// <summary>
        /// Set to null when the player ranks inside the first 18, so readers must handle null as
        /// well as a list.
        /// </summary>
        private List<PlayFabFriend> neighbors = new List<PlayFabFriend>();
        /// <summary>
        /// Get List instance
        /// </summary>
        public List<PlayFabFriend> Neighbors { get { return neighbors; } }

        /// <summary>
        /// Start position of neighbors
        /// </summary>
        private int neighborsStartPosition = 0;

        /// <summary>
        /// After an update outside the top ranks, this is the leaderboard Position of the first
        /// entry in Neighbors. It is not changed when the player ranks inside the first 18.
        /// </summary>
        public int NeighborsStartPosition { get { return neighborsStartPosition; } }
        /// <summary>
        /// The empty initial handler lets the event be raised when no one has subscribed.
        /// </summary>
        public event System.Action<List<PlayFabFriend>> LeaderboardUpdated = (list) => { };

        /// <summary>
        /// Rebuilds Top and Neighbors from the "Experience" statistic. Entries are resolved one at
        /// a time, so each list is filled in rank order, and LeaderboardUpdated then gets Top. A
        /// failed service request surfaces as an exception from this task.
        /// </summary>
        public async Task AsyncUpdateLeaderboard()
        {
            var top18 = await GetTop18();
            const int topCount = 10;
            const int margin = 4;

            // Membership is tested against all 18 fetched ids, not just the first 10.
            if (top18.Contains(GameGlobalMonoBehaviour<PlayFabManager>.Instance.PlayFabId))
            {
                // user is in top (about) 10!
                int rank = top18.IndexOf(GameGlobalMonoBehaviour<PlayFabManager>.Instance.PlayFabId) + 1;
                neighbors = null;
                top = new List<PlayFabFriend>();
                // The top list extends four entries past the player when needed. Rank 12 gives a
                // limit of max(16, 10) = 16, and rank 3 gives 10. The break below stops early when
                // fewer ids were returned.
                for (int i = 0; i < Mathf.Max(rank + margin, topCount); ++i)
                {
                    if (i == top18.Count)
                        break;
                    top.Add(await GetUser(top18[i]));
                }
            }
            else
            {
                top = new List<PlayFabFriend>();
                for (int i = 0; i < topCount && (top18.Count > i); ++i)
                {
                    top.Add(await GetUser(top18[i]));
                }
                var around = await GetUserAround();
                neighbors = new List<PlayFabFriend>();
                // The window starts margin entries before the player in the returned list, and at the
                // list's first entry at the latest. A player at index 4, below it or missing gives
                // a start of 0, so all returned entries are shown.
                int startPosition = Mathf.Max(0, around.IndexOf(GameGlobalMonoBehaviour<PlayFabManager>.Instance.PlayFabId) - margin);
                for (int i = startPosition; i < around.Count; i++)
                {
                    neighbors.Add(await GetUser(around[i]));
                }
                // GetUserAround has already set the first returned entry's Position, so this moves
                // it to the first shown entry. With a first Position of 20 and a player at index
                // 6, the start is 2 and the result is 22.
                neighborsStartPosition += startPosition;
            }
            LeaderboardUpdated(top);
        }

        /// <summary>
        /// Returns up to 18 PlayFab ids from rank 0 down, in leaderboard order. A service error is
        /// rethrown to the awaiting caller as an Exception carrying the service's message.
        /// </summary>
        private async Task<List<string>> GetTop18()
        {
            var tcs = new TaskCompletionSource<List<string>>();

            var request = new GetLeaderboardRequest
            {
                StatisticName = Profile.ExperienceStatistic,
                MaxResultsCount = 18,
                StartPosition = 0
            };
            PlayFabClientAPI.GetLeaderboard(request,
                                            (GetLeaderboardResult result) => tcs.SetResult(result.Leaderboard.Select(x => x.PlayFabId).ToList()),
                                            (PlayFabError error) => tcs.SetException(new System.Exception(error.ErrorMessage))
                                            );

            return await tcs.Task;
        }

        /// <summary>
        /// Returns up to 9 ids around the current player, in leaderboard order. As a side effect,
        /// this sets neighborsStartPosition, which AsyncUpdateLeaderboard relies on.
        /// </summary>
        private async Task<List<string>> GetUserAround()
        {
            var tcs = new TaskCompletionSource<List<string>>();

            var request = new GetLeaderboardAroundPlayerRequest
            {
                StatisticName = Profile.ExperienceStatistic,
                MaxResultsCount = 9
            };
            PlayFabClientAPI.GetLeaderboardAroundPlayer(request,
                                                            (GetLeaderboardAroundPlayerResult result) =>
                                                            {
                                                                // This is set before SetResult so the value is in
                                                                // place when the awaiting caller resumes. An empty
                                                                // list starts at 0.
                                                                neighborsStartPosition = result.Leaderboard.Count > 0 ? result.Leaderboard[0].Position : 0;
                                                                tcs.SetResult(result.Leaderboard.Select(x => x.PlayFabId).ToList());
                                                            },
                                                            (PlayFabError error) => tcs.SetException(new System.Exception(error.ErrorMessage))
                                                            );

            return await tcs.Task;
        }

        /// <summary>
        /// Resolution order is a friends-list entry first, then the player's own local profile, and
        /// only then a new PlayFabFriend loaded from the service. Nothing here stores the result,
        /// so the next update resolves each id again.
        /// </summary>
        private async Task<PlayFabFriend> GetUser(string playFabId)
        {
            PlayFabFriend friend = GameGlobalMonoBehaviour<PlayFabFriendsList>.Instance.GetFriend(playFabId);
            if (friend == null)
            {
                // The player's own entry is filled from local Profile data, with no service call.
                if (playFabId == GameGlobalMonoBehaviour<PlayFabManager>.Instance.PlayFabId)
                {
                    friend = new PlayFabFriend(GameGlobalMonoBehaviour<PlayFabManager>.Instance.PlayFabId);
                    friend.Init(Profile.Data.DisplayName,
                                                Profile.Costume.HeadIndex,
                                                Profile.Costume.JawIndex,
                                                Profile.Costume.Color,
                                                Profile.Costume.ClosesClone,
                                                Profile.Data.FacebookId,
                                                Profile.Data.ShowFbAvatar,
                                                Profile.Level.ExpInfo.ExpValue,
                                                Profile.Data.Username);
                }
                else
                {
                    friend = new PlayFabFriend(playFabId);
                    await friend.InitAsync();
                }
            }
            return friend;
        }
    }
}
