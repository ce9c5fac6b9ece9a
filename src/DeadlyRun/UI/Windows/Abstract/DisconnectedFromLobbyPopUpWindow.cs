using DeadlyRun.PlayFabIntegration.Lobby;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// The pop-up telling a guest that the friends lobby dropped them.
    /// </summary>
    public class DisconnectedFromLobbyPopUpWindow : Window
    {
        /// <summary>Why, set before the menu opens the pop-up.</summary>
        public static PlayFabLobby.DisconectReason DisconectReason { get; set; }
    }
}
