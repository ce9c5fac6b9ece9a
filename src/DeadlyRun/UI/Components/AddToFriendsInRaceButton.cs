using DeadlyRun.PlayFabIntegration;
using UnityEngine;

namespace DeadlyRun.UI.Components
{
    /// <summary>The add-to-friends button of a race result row: shown only for another player the back end knows.</summary>
    public class AddToFriendsInRaceButton : MonoBehaviour
    {
        /// <summary>A null user (a player the back end doesn't know) or the local player hides the button.</summary>
        public void Init(PlayFabFriend user)
        {
            gameObject.SetActive(user != null && user.PlayFabId != PlayFabManager.Instance?.PlayFabId);
        }
    }
}
