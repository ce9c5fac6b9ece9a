namespace DeadlyRun.PlayFabIntegration
{
    /// <summary>Another player, known by the back end's id.</summary>
    public class PlayFabFriend
    {
        public PlayFabFriend(string playFabId)
        {
            PlayFabId = playFabId;
        }

        public string PlayFabId { get; }
    }
}
