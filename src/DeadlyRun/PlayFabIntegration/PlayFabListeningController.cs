using DeadlyRun.Utils;

namespace DeadlyRun.PlayFabIntegration
{
    /// <summary>
    /// Says whether the back end's events are listened to. A soft reset turns Listen off; the controller of the
    /// reloaded scene turns it on again.
    /// </summary>
    public class PlayFabListeningController : GameGlobalMonoBehaviour<PlayFabListeningController>
    {
        public static bool Listen { get; set; }

        /// <summary>Whether the back end's events may open pop-ups now; screens that must not be interrupted turn it off.</summary>
        public bool CanShowPopUps { get; set; } = true;

        protected override void Init()
        {
            Listen = true;
        }
    }
}
