/*
 * Holds another player's public profile as read-only properties, all set together by Init. Init is
 * called either by a caller that already has the values or by InitAsync, which fetches them from
 * the back end. InitAsync awaits three requests through PlayFabManager.Call, one after another:
 * account info, user data, and a one-entry leaderboard around the player for the experience
 * statistic. Until Init runs, every property except PlayFabId keeps its default.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DeadlyRun.Core.Players;
using PlayFab;
using PlayFab.ClientModels;

namespace DeadlyRun.PlayFabIntegration
{
    /// <summary>Another player, known by the back end's id, with the public part of the profile: name, look and exp.</summary>
    public class PlayFabFriend
    {
        /// <summary>The player's Facebook picture; null when not loaded.</summary>
        public UnityEngine.Texture2D fbAvatar;

        /// <summary>
        /// The id is the only value set here; the profile waits for Init or InitAsync.
        /// </summary>
        public PlayFabFriend(string playFabId)
        {
            PlayFabId = playFabId;
        }

        public string PlayFabId { get; }
        public string DisplayName { get; private set; }
        public int HeadIndex { get; private set; }
        public int JawIndex { get; private set; }
        public int Color { get; private set; }

        /// <summary>The worn cloth ids.</summary>
        public List<int> Clothes { get; private set; }
        public string FacebookId { get; private set; }
        public bool ShowFbAvatar { get; private set; }
        public int Exp { get; private set; }
        public string Username { get; private set; }

        public void Init(string displayName, int headIndex, int jawIndex, int color, List<int> clothes, string facebookId,
            bool showFbAvatar, int exp, string username)
        {
            DisplayName = displayName;
            HeadIndex = headIndex;
            JawIndex = jawIndex;
            Color = color;
            // The list reference is kept as passed, so later changes to the caller's list show
            // through Clothes.
            Clothes = clothes;
            FacebookId = facebookId;
            ShowFbAvatar = showFbAvatar;
            Exp = exp;
            Username = username;
        }

        /// <summary>
        /// Loads the player from the back end: the user name, the profile's user data, and the exp statistic. A failed
        /// request fails the task.
        /// </summary>
        public async Task InitAsync()
        {
            // A failed request throws here or at a later await, so Init is never reached and the
            // properties stay unset.
            var account = await PlayFabManager.Call<GetAccountInfoRequest, GetAccountInfoResult>(PlayFabClientAPI.GetAccountInfo,
                new GetAccountInfoRequest { PlayFabId = PlayFabId });
            var data = (await PlayFabManager.Call<GetUserDataRequest, GetUserDataResult>(PlayFabClientAPI.GetUserData,
                new GetUserDataRequest { PlayFabId = PlayFabId })).Data;
            var rank = await PlayFabManager.Call<GetLeaderboardAroundPlayerRequest, GetLeaderboardAroundPlayerResult>(
                PlayFabClientAPI.GetLeaderboardAroundPlayer,
                new GetLeaderboardAroundPlayerRequest { PlayFabId = PlayFabId, StatisticName = Profile.ExperienceStatistic, MaxResultsCount = 1 });
            // The custom id the account logged in with; null when the account has no custom id
            // info.
            var username = account.AccountInfo.CustomIdInfo?.CustomId;
            var costume = new PlayerCostume(data);
            // The user name is passed as GetValue's default for the display name. Exp is this
            // player's entry in the one-entry leaderboard; with no matching entry, Find returns
            // null and Exp becomes 0.
            Init(PlayFabDataTools.GetValue(data, nameof(PlayerData.DisplayName), username), costume.HeadIndex, costume.JawIndex, costume.Color,
                costume.ClosesClone, PlayFabDataTools.GetValue(data, nameof(PlayerData.FacebookId), (string)null),
                PlayFabDataTools.GetValue(data, nameof(PlayerData.ShowFbAvatar), false),
                rank.Leaderboard.Find(e => e.PlayFabId == PlayFabId)?.StatValue ?? 0, username);
        }
    }
}
