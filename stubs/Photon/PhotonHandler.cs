// Stands in for Photon PUN classic's PhotonHandler: the component on PUN's own object that keeps the connection
// running. The soft reset keeps the objects that carry it.
public class PhotonHandler : UnityEngine.MonoBehaviour
{
}
