namespace DeadlyRun.PlayFabIntegration.Lobby
{
    /// <summary>
    /// Holds the friends lobbies of this session; made on first use.
    /// </summary>
    public class PlayFabLobbyController
    {
        private static PlayFabLobbyController instance;

        public static PlayFabLobbyController Instance => instance ?? (instance = new PlayFabLobbyController());

        /// <summary>
        /// Drops the controller, so the next use starts afresh.
        /// </summary>
        public static void Reset()
        {
            instance = null;
        }
    }
}
