// Stands in for the PlayFab client SDK (PlayFab.PlayFabClientAPI, PlayFabError): the game's back end. It answers
// at once from its own memory: players by custom id, and each one's user data, inventory and statistics. Every
// call but the login needs a logged-in player. A purchase receipt the app store issued grants its product as a
// bundle (item class "Bundle"), once; unlocking a bundle takes it out of the inventory (its contents are none).
// Shared groups (the friends lobbies): the creator is the first member; only members add players, any player may
// remove members; anyone may read a group, and only members write its data. For the host,
// AsPlayer plays another player's client. Leaderboards rank the players who have the statistic, highest first (ties
// in the order the players were made); a player without it stands last, at 0, on the leaderboard around him. Any
// player may read another's user data and account (custom id); friends are added one way, as in PlayFab.
using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using PlayFab.ClientModels;

namespace PlayFab
{
    /// <summary>
    /// Only ErrorMessage is carried here; the SDK's PlayFabError also holds the error code, the
    /// HTTP status and the error details.
    /// </summary>
    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        private class Player
        {
            public string Id, CustomId;
            public readonly List<string> Friends = new List<string>();
            public readonly Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
            public readonly List<ItemInstance> Inventory = new List<ItemInstance>();
            public readonly Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        private static readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        private class SharedGroup
        {
            public readonly List<string> Members = new List<string>();
            public readonly Dictionary<string, SharedGroupDataRecord> Data = new Dictionary<string, SharedGroupDataRecord>();
        }

        private static readonly Dictionary<string, SharedGroup> groups = new Dictionary<string, SharedGroup>();
        private static readonly HashSet<string> usedReceipts = new HashSet<string>();
        private static Player current;

        /// <summary>For the host: while set, every log-in fails, as when the back end can't be reached.</summary>
        public static bool RefuseLogIns;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            if (RefuseLogIns)
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "Cannot reach the back end" });
                return;
            }

            var isNew = !players.TryGetValue(request.CustomId ?? "", out var player);
            if (isNew && (!request.CreateAccount || string.IsNullOrEmpty(request.CustomId)))
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "User not found" });
                return;
            }

            if (isNew)
            {
                players[request.CustomId] = player = new Player { Id = NewId(), CustomId = request.CustomId };
            }

            current = player;
            resultCallback?.Invoke(new LoginResult { PlayFabId = player.Id, NewlyCreated = isNew });
        }

        /// <summary>For the host: makes calls as the player of the given custom id (made on first use), then as the logged-in one.</summary>
        public static string AsPlayer(string customId, Action<string> calls)
        {
            var loggedIn = current;
            LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = customId, CreateAccount = true }, null, null);
            var id = current.Id;
            try
            {
                calls(id);
            }
            finally
            {
                current = loggedIn;
            }

            return id;
        }

        /// <summary>Ends the session: calls other than the login fail until the next one.</summary>
        public static void ForgetAllCredentials()
        {
            current = null;
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request,
            Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var ask = request.InfoRequestParameters;
            Answer(resultCallback, errorCallback, p => new GetPlayerCombinedInfoResult
            {
                PlayFabId = p.Id,
                InfoResultPayload = new GetPlayerCombinedInfoResultPayload
                {
                    UserData = ask.GetUserData ? new Dictionary<string, UserDataRecord>(p.Data) : null,
                    UserInventory = ask.GetUserInventory ? p.Inventory.ToList() : null,
                    PlayerStatistics = ask.GetPlayerStatistics
                        ? p.Statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList()
                        : null
                }
            });
        }

        /// <summary>
        /// Only Data is applied here, and every record is written as given; the real service also
        /// honours KeysToRemove and Permission.
        /// </summary>
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, p =>
            {
                foreach (var pair in request.Data)
                {
                    p.Data[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow };
                }

                return new UpdateUserDataResult();
            });
        }

        /// <summary>
        /// Every statistic is accepted here; the real service refuses client-posted statistics
        /// unless the title allows clients to post them.
        /// </summary>
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request,
            Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, p =>
            {
                request.Statistics.ForEach(s => p.Statistics[s.StatisticName] = s.Value);
                return new UpdatePlayerStatisticsResult();
            });
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request,
            Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, p =>
            {
                var productId = AppStore.ProductOf(request.ReceiptJson);
                if (productId == null || !usedReceipts.Add(request.ReceiptJson))
                {
                    throw new InvalidOperationException("Invalid receipt");
                }

                p.Inventory.Add(new ItemInstance { ItemId = productId, ItemInstanceId = NewId(), ItemClass = "Bundle" });
                return new ValidateGooglePlayPurchaseResult();
            });
        }

        public static void UnlockContainerInstance(UnlockContainerInstanceRequest request,
            Action<UnlockContainerItemResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, p =>
            {
                if (p.Inventory.RemoveAll(i => i.ItemInstanceId == request.ContainerItemInstanceId && i.ItemClass == "Bundle") == 0)
                {
                    throw new InvalidOperationException("No such container in the inventory");
                }

                return new UnlockContainerItemResult
                {
                    UnlockedItemInstanceId = request.ContainerItemInstanceId,
                    GrantedItems = new List<ItemInstance>()
                };
            });
        }

        public static void CreateSharedGroup(CreateSharedGroupRequest request, Action<CreateSharedGroupResult> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, p =>
            {
                var id = request.SharedGroupId ?? NewId();
                if (groups.ContainsKey(id))
                {
                    throw new InvalidOperationException("Shared group id already in use");
                }

                groups[id] = new SharedGroup { Members = { p.Id } };
                return new CreateSharedGroupResult { SharedGroupId = id };
            });
        }

        public static void AddSharedGroupMembers(AddSharedGroupMembersRequest request,
            Action<AddSharedGroupMembersResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, p =>
            {
                var group = Group(request.SharedGroupId);
                if (!group.Members.Contains(p.Id))
                {
                    throw new InvalidOperationException("Not a member of the shared group");
                }

                group.Members.AddRange(request.PlayFabIds.Except(group.Members));
                return new AddSharedGroupMembersResult();
            });
        }

        public static void RemoveSharedGroupMembers(RemoveSharedGroupMembersRequest request,
            Action<RemoveSharedGroupMembersResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, p =>
            {
                Group(request.SharedGroupId).Members.RemoveAll(request.PlayFabIds.Contains);
                return new RemoveSharedGroupMembersResult();
            });
        }

        /// <summary>
        /// The whole group data comes back here; the real request can name Keys to limit the answer
        /// to those keys.
        /// </summary>
        public static void GetSharedGroupData(GetSharedGroupDataRequest request, Action<GetSharedGroupDataResult> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, p =>
            {
                var group = Group(request.SharedGroupId);
                return new GetSharedGroupDataResult
                {
                    Data = new Dictionary<string, SharedGroupDataRecord>(group.Data),
                    Members = request.GetMembers ? group.Members.ToList() : null
                };
            });
        }

        public static void UpdateSharedGroupData(UpdateSharedGroupDataRequest request,
            Action<UpdateSharedGroupDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, p =>
            {
                var group = Group(request.SharedGroupId);
                if (!group.Members.Contains(p.Id))
                {
                    throw new InvalidOperationException("Not a member of the shared group");
                }

                foreach (var pair in request.Data)
                {
                    if (pair.Value == null) group.Data.Remove(pair.Key);
                    else group.Data[pair.Key] = new SharedGroupDataRecord { Value = pair.Value, LastUpdatedBy = p.Id, LastUpdated = DateTime.UtcNow };
                }

                return new UpdateSharedGroupDataResult();
            });
        }

        /// <summary>
        /// MaxResultsCount has no upper limit here; the real service defaults to 10 entries and
        /// caps a request at 100.
        /// </summary>
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback,
            Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, p => new GetLeaderboardResult
            {
                Leaderboard = Ranking(request.StatisticName, null).Skip(request.StartPosition).Take(request.MaxResultsCount ?? 10).ToList()
            });

        /// <summary>The window of MaxResultsCount entries centred on the player, moved inside the leaderboard at its ends.</summary>
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request,
            Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, p =>
            {
                var player = ById(request.PlayFabId, p);
                var ranking = Ranking(request.StatisticName, player);
                var count = request.MaxResultsCount ?? 10;
                var start = Math.Max(0, Math.Min(ranking.FindIndex(e => e.PlayFabId == player.Id) - count / 2, ranking.Count - count));
                return new GetLeaderboardAroundPlayerResult { Leaderboard = ranking.Skip(start).Take(count).ToList() };
            });

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback,
                p => new GetUserDataResult { Data = new Dictionary<string, UserDataRecord>(ById(request.PlayFabId, p).Data) });

        /// <summary>
        /// The player is found by PlayFabId alone, or is the logged-in one; the real request can
        /// also name a username, an email or a title display name.
        /// </summary>
        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback,
            Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, p =>
            {
                var player = ById(request.PlayFabId, p);
                var customId = new UserCustomIdInfo { CustomId = player.CustomId };
                return new GetAccountInfoResult { AccountInfo = new UserAccountInfo { PlayFabId = player.Id, CustomIdInfo = customId } };
            });

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback,
            Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback,
                p => new GetFriendsListResult { Friends = p.Friends.Select(id => new FriendInfo { FriendPlayFabId = id }).ToList() });

        /// <summary>
        /// A friend already in the list is added again here, and the player may add himself; the
        /// real service refuses a player who is already a friend. Only FriendPlayFabId is read, so
        /// a request naming the friend another way finds no player.
        /// </summary>
        public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, p =>
            {
                p.Friends.Add(ById(request.FriendPlayFabId ?? "", p).Id);
                return new AddFriendResult { Created = true };
            });

        /// <summary>The players with the statistic, highest first; then the given one at 0, if he hasn't it.</summary>
        private static List<PlayerLeaderboardEntry> Ranking(string statistic, Player around) =>
            players.Values.Where(p => p.Statistics.ContainsKey(statistic)).OrderByDescending(p => p.Statistics[statistic])
                .Union(around != null ? new[] { around } : new Player[0])
                .Select((p, i) => new PlayerLeaderboardEntry { PlayFabId = p.Id, Position = i, StatValue = p.Statistics.GetValueOrDefault(statistic) })
                .ToList();

        /// <summary>The player of the id; a null id means the fallback.</summary>
        private static Player ById(string id, Player fallback) =>
            id == null ? fallback : players.Values.FirstOrDefault(p => p.Id == id) ?? throw new InvalidOperationException("User not found");

        private static SharedGroup Group(string id) =>
            id != null && groups.TryGetValue(id, out var group) ? group : throw new InvalidOperationException("Shared group not found");

        /// <summary>Calls back with the answer for the logged-in player, or with the error that refused it.</summary>
        private static void Answer<T>(Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<Player, T> answer)
        {
            T result;
            try
            {
                result = current != null ? answer(current) : throw new InvalidOperationException("Must be logged in to call this method");
            }
            catch (InvalidOperationException e)
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = e.Message });
                return;
            }

            resultCallback?.Invoke(result);
        }

        private static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
    }
}
