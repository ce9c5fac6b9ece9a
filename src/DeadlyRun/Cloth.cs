using DeadlyRun.Configs;
using UnityEngine;

namespace DeadlyRun
{
    /// <summary>
    /// A cloth on the character. The root of a cloth prefab and each of its pieces carry one; ClothesFactory gives
    /// every piece the config's cloth type and the root the config record.
    /// </summary>
    public class Cloth : MonoBehaviour
    {
        public ClothData data = new ClothData();
    }
}
