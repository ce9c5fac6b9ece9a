// Stands in for Photon PUN classic's Photon.MonoBehaviour, the base class of networked components.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
