using UnityEngine;

namespace DeadlyRun.UI.Game
{
    /// <summary>The disco ball overlay of the race screen, shown while a disco weapon plays.</summary>
    public class DiscoBallImage : MonoBehaviour
    {
    }
}
