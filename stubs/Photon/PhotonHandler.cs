// Stands in for Photon PUN classic's PhotonHandler: the component on PUN's own object that keeps the connection
// running; each frame it dispatches the game server's answers. The soft reset keeps the objects that carry it.
public class PhotonHandler : UnityEngine.MonoBehaviour
{
    private void Update()
    {
        PhotonNetwork.Dispatch();
    }
}
