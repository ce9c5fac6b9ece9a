using System.Collections.Generic;
using DeadlyRun.Configs;
using UnityEngine;

namespace DeadlyRun.Game.Players
{
    /// <summary>
    /// The character's skeleton: the bones the race UI borrows, and one cloth slot for each cloth type.
    /// </summary>
    public class Skeleton : MonoBehaviour
    {
        public GameObject Head;

        private readonly Dictionary<ClothType, Cloth> slots = new Dictionary<ClothType, Cloth>();

        /// <summary>Puts the cloth on the skeleton in its type's slot, in place of the one there.</summary>
        public void AttachToSkeleton(Cloth cloth)
        {
            RemoveClothFromSkeleton(cloth.data.clothType);
            cloth.transform.SetParent(transform, false);
            slots[cloth.data.clothType] = cloth;
        }

        /// <summary>Takes the slot's cloth off and destroys it; an empty slot stays empty.</summary>
        public void RemoveClothFromSkeleton(ClothType type)
        {
            if (slots.Remove(type, out var cloth) && cloth)
            {
                Destroy(cloth.gameObject);
            }
        }
    }
}
