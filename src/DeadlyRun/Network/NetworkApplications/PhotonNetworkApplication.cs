using UnityEngine;

namespace DeadlyRun.Network.NetworkApplications
{
    /// <summary>
    /// The game's connection to the game server for a race: it connects to the lobby (unless offline) and relays the
    /// server's callbacks through EventListener. One at a time: a new application takes the connection over, and the
    /// previous one's listener goes.
    /// </summary>
    public class PhotonNetworkApplication
    {
        private const string GameVersion = "1";
        private static PhotonNetworkApplication current;

        public PhotonNetworkApplication()
        {
            if (current != null && current.EventListener)
            {
                Object.Destroy(current.EventListener.gameObject);
            }

            current = this;
            EventListener = new GameObject(nameof(PhotonEventListener)).AddComponent<PhotonEventListener>();
            if (!PhotonNetwork.offlineMode)
            {
                PhotonNetwork.ConnectUsingSettings(GameVersion);
            }
        }

        public PhotonEventListener EventListener { get; }
    }
}
