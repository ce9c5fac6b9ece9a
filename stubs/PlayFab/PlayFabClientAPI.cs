// Stands in for the PlayFab client SDK (PlayFab.PlayFabClientAPI, PlayFabError): the game's back end. It answers
// at once from its own memory: players by custom id, and each one's user data, inventory and statistics. Every
// call but the login needs a logged-in player. A purchase receipt the app store issued grants its product as a
// bundle (item class "Bundle"), once; unlocking a bundle takes it out of the inventory (its contents are none).
using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        private class Player
        {
            public string Id;
            public readonly Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
            public readonly List<ItemInstance> Inventory = new List<ItemInstance>();
            public readonly Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        private static readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        private static readonly HashSet<string> usedReceipts = new HashSet<string>();
        private static Player current;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            var isNew = !players.TryGetValue(request.CustomId ?? "", out var player);
            if (isNew && (!request.CreateAccount || string.IsNullOrEmpty(request.CustomId)))
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "User not found" });
                return;
            }

            if (isNew)
            {
                players[request.CustomId] = player = new Player { Id = NewId() };
            }

            current = player;
            resultCallback?.Invoke(new LoginResult { PlayFabId = player.Id, NewlyCreated = isNew });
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
