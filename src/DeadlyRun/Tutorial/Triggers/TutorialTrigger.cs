using UnityEngine;

namespace DeadlyRun.Tutorial.Triggers
{
    /// <summary>A live tutorial trigger on the tutorial race's level.</summary>
    public class TutorialTrigger : MonoBehaviour
    {
        /// <summary>Removes the trigger, so nothing fires after the tutorial race is left.</summary>
        public void Kill()
        {
            Destroy(gameObject);
        }
    }
}
