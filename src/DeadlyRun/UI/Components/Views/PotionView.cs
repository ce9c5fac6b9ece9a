using UnityEngine;

namespace DeadlyRun.UI.Components.Views
{
    /// <summary>
    /// A booster potion's view: the root of each booster prefab that Icons lists, shown as a booster reward.
    /// </summary>
    public class PotionView : MonoBehaviour
    {
    }
}
