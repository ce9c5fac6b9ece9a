// Stands in for Photon PUN classic's Photon.MonoBehaviour, the base class of networked components.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        /// <summary>The PhotonView on the same object.</summary>
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
