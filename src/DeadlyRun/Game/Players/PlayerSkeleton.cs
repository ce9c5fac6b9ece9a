using UnityEngine;

namespace DeadlyRun.Game.Players
{
    /// <summary>
    /// The bones of the player's model that the race UI borrows.
    /// </summary>
    public class PlayerSkeleton : MonoBehaviour
    {
        public GameObject Head;
    }
}
