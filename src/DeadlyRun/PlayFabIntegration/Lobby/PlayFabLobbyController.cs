namespace DeadlyRun.PlayFabIntegration.Lobby
{
    /// <summary>
    /// Holds the friends lobbies of this session: the player's own, which friends join, and the friend's lobby the
    /// player joined. Made on first use.
    /// </summary>
    public class PlayFabLobbyController
    {
        private static PlayFabLobbyController instance;
        private PlayFabLobby own;
        private PlayFabLobby foreign;

        public static PlayFabLobbyController Instance => instance ?? (instance = new PlayFabLobbyController());

        /// <summary>The logged-in player's lobby, opened on first use.</summary>
        public PlayFabLobby Own => own ?? (own = new PlayFabLobby(PlayFabManager.Instance.PlayFabId));

        /// <summary>The friend's lobby joined, while the player is in it or once its race has started; else null.</summary>
        public PlayFabLobby Foreign => foreign != null && (foreign.IsConnected || foreign.roomName != null) ? foreign : null;

        /// <summary>Joins the lobby of the friend with the given id, leaving the one joined before.</summary>
        public PlayFabLobby Join(string hostId)
        {
            foreign?.Disconect(PlayFabLobby.DisconectReason.Self);
            return foreign = new PlayFabLobby(hostId);
        }

        /// <summary>
        /// Leaves both lobbies and drops the controller, so the next use starts afresh.
        /// </summary>
        public static void Reset()
        {
            instance?.own?.Disconect(PlayFabLobby.DisconectReason.Self);
            instance?.foreign?.Disconect(PlayFabLobby.DisconectReason.Self);
            instance = null;
        }
    }
}
