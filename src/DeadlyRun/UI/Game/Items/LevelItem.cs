using DeadlyRun.Game.Players;
using UnityEngine;

namespace DeadlyRun.UI.Game.Items
{
    /// <summary>
    /// A level object that acts on a player touching it.
    /// </summary>
    public abstract class LevelItem : MonoBehaviour
    {
        public abstract void Interact(PlayerController player);

        private void OnTriggerEnter2D(Collider2D other)
        {
            var player = other.GetComponentInParent<PlayerController>();
            if (player)
            {
                Interact(player);
            }
        }
    }
}
