using System.Collections.Generic;
using DeadlyRun.PlayFabIntegration;
using PlayFab.ClientModels;
using Random = UnityEngine.Random;

namespace DeadlyRun.Core.Players
{
    /// <summary>
    /// The player's identity and settings. The user name is the one kept on the device; the rest is user data.
    /// </summary>
    public class PlayerData
    {
        private Language language;
        private string lastRoomName;

        internal PlayerData(Dictionary<string, UserDataRecord> data)
        {
            Username = PlayFabDataTools.GetPlayFabUserNameFromLocalStorage();
            DisplayName = PlayFabDataTools.GetValue(data, nameof(DisplayName), Username);
            FacebookId = PlayFabDataTools.GetValue(data, nameof(FacebookId), (string)null);
            ShowFbAvatar = PlayFabDataTools.GetValue(data, nameof(ShowFbAvatar), false);
            L10n.CurrentLanguage = language = (Language)PlayFabDataTools.GetValue(data, nameof(Language), 0);
            lastRoomName = PlayFabDataTools.GetValue(data, nameof(LastRoomName), (string)null);
            RandomSeed = PlayFabDataTools.GetValue(data, nameof(RandomSeed), 0);
        }

        public string Username { get; }
        public string DisplayName { get; }
        public string FacebookId { get; }
        public bool ShowFbAvatar { get; }

        /// <summary>The UI language; setting it switches L10n to it.</summary>
        public Language Language
        {
            get => language;
            set
            {
                L10n.CurrentLanguage = language = value;
                Profile.Save(nameof(Language), value);
            }
        }

        /// <summary>The game server room the player was last in.</summary>
        public string LastRoomName
        {
            get => lastRoomName;
            set => Profile.Save(nameof(LastRoomName), lastRoomName = value);
        }

        /// <summary>Seeds the weapon draw, so it repeats until RefreshSeed.</summary>
        public int RandomSeed { get; private set; }

        public void RefreshSeed()
        {
            RandomSeed = Random.Range(int.MinValue, int.MaxValue);
            Profile.Save(nameof(RandomSeed), RandomSeed);
        }
    }
}
