// Stands in for the PlayFab client SDK's request and result models (PlayFab.ClientModels) the game uses.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// PlayFab's own model classes carry more members than these stubs. Each type here holds only
    /// the fields shown.
    /// </summary>
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class GetPlayerCombinedInfoRequest
    {
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetUserData, GetUserInventory, GetPlayerStatistics;
    }

    public class GetPlayerCombinedInfoResult
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    /// <summary>What was asked for; the rest is null.</summary>
    public class GetPlayerCombinedInfoResultPayload
    {
        public Dictionary<string, UserDataRecord> UserData;
        public List<ItemInstance> UserInventory;
        public List<StatisticValue> PlayerStatistics;
    }

    public class UserDataRecord
    {
        public string Value;
        public DateTime LastUpdated;
    }

    public class ItemInstance
    {
        public string ItemId, ItemInstanceId, ItemClass;
    }

    /// <summary>
    /// PlayFab's StatisticValue also has a Version field, which this stub leaves out.
    /// </summary>
    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    /// <summary>
    /// PlayFab's request also takes the purchase Signature and price fields, but this one keeps
    /// only the receipt.
    /// </summary>
    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson;
    }

    public class ValidateGooglePlayPurchaseResult
    {
    }

    public class UnlockContainerInstanceRequest
    {
        public string ContainerItemInstanceId;
    }

    public class UnlockContainerItemResult
    {
        public string UnlockedItemInstanceId;
        public List<ItemInstance> GrantedItems;
    }

    public class CreateSharedGroupRequest { public string SharedGroupId; }
    public class CreateSharedGroupResult { public string SharedGroupId; }
    public class AddSharedGroupMembersRequest { public string SharedGroupId; public List<string> PlayFabIds; }
    public class AddSharedGroupMembersResult { }
    public class RemoveSharedGroupMembersRequest { public string SharedGroupId; public List<string> PlayFabIds; }
    public class RemoveSharedGroupMembersResult { }
    public class GetSharedGroupDataRequest { public string SharedGroupId; public bool GetMembers; }

    public class GetSharedGroupDataResult
    {
        public Dictionary<string, SharedGroupDataRecord> Data;
        public List<string> Members;
    }

    public class SharedGroupDataRecord
    {
        public string Value, LastUpdatedBy;
        public DateTime LastUpdated;
    }

    /// <summary>A null value removes its key.</summary>
    public class UpdateSharedGroupDataRequest { public string SharedGroupId; public Dictionary<string, string> Data; }
    public class UpdateSharedGroupDataResult { }

    public class GetLeaderboardRequest { public string StatisticName; public int StartPosition; public int? MaxResultsCount; }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }

    /// <summary>Centred on the given player, or the logged-in one.</summary>
    public class GetLeaderboardAroundPlayerRequest { public string PlayFabId, StatisticName; public int? MaxResultsCount; }
    public class GetLeaderboardAroundPlayerResult { public List<PlayerLeaderboardEntry> Leaderboard; }

    /// <summary>Position counts from 0, the highest value first.</summary>
    public class PlayerLeaderboardEntry { public string PlayFabId; public int Position, StatValue; }

    public class GetUserDataRequest { public string PlayFabId; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }
    public class GetAccountInfoRequest { public string PlayFabId; }
    public class GetAccountInfoResult { public UserAccountInfo AccountInfo; }
    public class UserAccountInfo { public string PlayFabId; public UserCustomIdInfo CustomIdInfo; }
    public class UserCustomIdInfo { public string CustomId; }
    public class GetFriendsListRequest { }
    public class GetFriendsListResult { public List<FriendInfo> Friends; }
    public class FriendInfo { public string FriendPlayFabId; }
    public class AddFriendRequest { public string FriendPlayFabId; }
    public class AddFriendResult { public bool Created; }
}
