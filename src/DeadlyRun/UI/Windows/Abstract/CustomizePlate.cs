using GartaVel;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    /// <summary>
    /// One page of the customize window's clothes, holding the tiles placed on it in order; its toggle and page number
    /// are the carousel's.
    /// </summary>
    [RequireComponent(typeof(Toggle), typeof(DotMetaData))]
    public class CustomizePlate : MonoBehaviour
    {
        /// <summary>The tiles placed so far.</summary>
        public int Count { get; private set; }

        public void Place(CustomizeElement element)
        {
            element.transform.SetParent(transform, false);
            Count++;
        }
    }
}
