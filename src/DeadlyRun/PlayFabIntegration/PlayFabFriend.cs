namespace DeadlyRun.PlayFabIntegration
{
    /// <summary>Another player, known by the back end's id.</summary>
    public class PlayFabFriend
    {
        /// <summary>The player's Facebook picture; null when not loaded.</summary>
        public UnityEngine.Texture2D fbAvatar;

        public PlayFabFriend(string playFabId)
        {
            PlayFabId = playFabId;
        }

        public string PlayFabId { get; }
    }
}
