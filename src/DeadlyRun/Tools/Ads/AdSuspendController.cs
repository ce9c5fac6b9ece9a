using System.Collections;
using UnityEngine;
using Utils;

namespace DeadlyRun.Tools.Ads
{
    /// <summary>
    /// The game's suspension while a full-screen ad shows: game time stops, and runs again at its scale on the next
    /// frame, the first one the game plays after the ad. Time already stopped (a paused race) is left as it is.
    /// </summary>
    public static class AdSuspendController
    {
        public static void IngameSuspend()
        {
            var scale = Time.timeScale;
            if (scale == 0f)
                return;
            Time.timeScale = 0f;
            Coroutiner.StartGlobalCoroutine(Resume(scale));
        }

        private static IEnumerator Resume(float scale)
        {
            yield return null;
            Time.timeScale = scale;
        }
    }
}
