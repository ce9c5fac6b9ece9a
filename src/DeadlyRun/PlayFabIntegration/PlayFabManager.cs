using System;
using System.Threading.Tasks;
using DeadlyRun.Core.Players;
using DeadlyRun.Utils;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace DeadlyRun.PlayFabIntegration
{
    /// <summary>
    /// The session with the back end. On start it logs in with the user name kept on the device (a device without
    /// one gets a new name, and the back end a new player) and loads the profile. It starts once every object of the
    /// scene has woken, so each has subscribed to LogInFailed whatever the scene's order.
    /// </summary>
    public class PlayFabManager : GameGlobalMonoBehaviour<PlayFabManager>
    {
        /// <summary>The logged-in player's id; null before the login.</summary>
        public string PlayFabId { get; private set; }

        /// <summary>Raised when logging in on start fails.</summary>
        public static event Action LogInFailed;

        private async void Start()
        {
            if (Instance != this)
            {
                return;
            }

            try
            {
                await LogIn();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                LogInFailed?.Invoke();
            }
        }

        /// <summary>
        /// Logs in, creating the player on first use, then loads the profile.
        /// </summary>
        public async Task LogIn()
        {
            var username = PlayFabDataTools.GetPlayFabUserNameFromLocalStorage();
            if (string.IsNullOrEmpty(username))
            {
                username = PlayFabDataTools.UserId2PlayFabName((uint)System.Random.Shared.Next());
                PlayFabDataTools.SetPlayFabUserNameToLocalStorage(username);
            }

            var login = await Call<LoginWithCustomIDRequest, LoginResult>(PlayFabClientAPI.LoginWithCustomID,
                new LoginWithCustomIDRequest { CustomId = username, CreateAccount = true });
            PlayFabId = login.PlayFabId;
            Debug.Log($"Logged in as {username}{(login.NewlyCreated ? ", a new player" : "")}");

            await Profile.Load();
        }

        /// <summary>
        /// The player's user data, inventory and statistics.
        /// </summary>
        public Task<GetPlayerCombinedInfoResult> GetPlayerData()
        {
            return Call<GetPlayerCombinedInfoRequest, GetPlayerCombinedInfoResult>(PlayFabClientAPI.GetPlayerCombinedInfo,
                new GetPlayerCombinedInfoRequest
                {
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                    {
                        GetUserData = true, GetUserInventory = true, GetPlayerStatistics = true
                    }
                });
        }

        /// <summary>
        /// Makes a back-end call a task; an error fails it with the back end's message.
        /// </summary>
        public static Task<TResult> Call<TRequest, TResult>(Action<TRequest, Action<TResult>, Action<PlayFabError>> api,
            TRequest request)
        {
            var answer = new TaskCompletionSource<TResult>();
            api(request, answer.SetResult, error => answer.SetException(new Exception(error.ErrorMessage)));
            return answer.Task;
        }
    }
}
