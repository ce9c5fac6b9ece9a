using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.PlayFabIntegration;
using DeadlyRun.Quests;
using DeadlyRun.Tutorial;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace DeadlyRun.Core.Players
{
    /// <summary>
    /// The local player's profile. It loads from the back end (the user data, and the exp from the "Experience"
    /// statistic) and every change is saved back at once. The parts are null until the first load.
    /// </summary>
    public static class Profile
    {
        internal const string ExperienceStatistic = "Experience";

        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Raised after every load.</summary>
        public static event Action OnLoadComplete;

        public static PlayerData Data { get; private set; }
        public static DeadlyRun.Data.Wallet Wallet { get; private set; }
        public static PlayerInventory Inventory { get; private set; }
        public static PlayerLevel Level { get; private set; }
        public static PlayerCostume Costume { get; private set; }
        public static PlayerTutorial Tutorial { get; private set; }
        public static PlayerQuests Quests { get; private set; }

        /// <summary>The weapons drawn for the next race.</summary>
        public static List<PlayerItemType> Weapons { get; set; }

        /// <summary>
        /// Reads the logged-in player's profile from the back end, then raises OnLoadComplete.
        /// </summary>
        public static async Task Load()
        {
            var payload = (await PlayFabManager.Instance.GetPlayerData()).InfoResultPayload;
            var data = payload.UserData;
            Data = new PlayerData(data);
            Wallet = new DeadlyRun.Data.Wallet(data);
            Inventory = new PlayerInventory(data);
            Level = new PlayerLevel(payload.PlayerStatistics.Find(s => s.StatisticName == ExperienceStatistic)?.Value ?? 0);
            Costume = new PlayerCostume(data);
            Tutorial = new PlayerTutorial(data);
            Quests = new PlayerQuests(data);
            Debug.Log($"Profile loaded: level {Level.Level}");
            OnLoadComplete?.Invoke();
        }

        /// <summary>
        /// Saves one user data record: a string as it is, anything else as JSON.
        /// </summary>
        internal static void Save(string key, object value)
        {
            var data = new Dictionary<string, string> { { key, value as string ?? JsonSerializer.Serialize(value, Json) } };
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = data }, null, LogError);
        }

        /// <summary>
        /// A record saved as JSON, or the fallback when there is none.
        /// </summary>
        internal static T Read<T>(Dictionary<string, UserDataRecord> data, string key, T fallback) where T : class
        {
            return JsonSerializer.Deserialize<T>(PlayFabDataTools.GetValue(data, key, "null"), Json) ?? fallback;
        }

        internal static void LogError(PlayFabError error)
        {
            Debug.LogError(error.ErrorMessage);
        }
    }
}
