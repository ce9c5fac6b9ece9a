// Stands in for the PlayFab client SDK's request and result models (PlayFab.ClientModels) the game uses.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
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
}
