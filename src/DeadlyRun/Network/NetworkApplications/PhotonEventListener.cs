using System;
using UnityEngine;

namespace DeadlyRun.Network.NetworkApplications
{
    /// <summary>
    /// Hears the game server's callbacks, which PUN sends as messages to the scene's behaviours, and raises them as
    /// events; a failure's payload is the error's code and message.
    /// </summary>
    public class PhotonEventListener : MonoBehaviour
    {
        public event Action<object[]> PhotonCreateRoomFailed = codeAndMsg => { };
        public event Action<object[]> PhotonRandomJoinFailed = codeAndMsg => { };
        public event Action<object[]> PhotonJoinRoomFailed = codeAndMsg => { };
        public event Action JoinedRoom = () => { };

        private void OnPhotonCreateRoomFailed(object[] codeAndMsg) => PhotonCreateRoomFailed(codeAndMsg);

        private void OnPhotonRandomJoinFailed(object[] codeAndMsg) => PhotonRandomJoinFailed(codeAndMsg);

        private void OnPhotonJoinRoomFailed(object[] codeAndMsg) => PhotonJoinRoomFailed(codeAndMsg);

        private void OnJoinedRoom() => JoinedRoom();
    }
}
