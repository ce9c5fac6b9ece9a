// Stands in for Unity Ads (UnityEngine.Advertisements, the 2.x API): rewarded video. A placement is ready while the
// service has an ad to fill (Advertisement.Fill); showing it calls back at once (a full-screen ad holds the game's
// frames) with the viewer's result (Advertisement.NextResult), or Failed when nothing was ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>The host's settings: whether the service has an ad to fill, and what the viewer does with it.</summary>
        public static bool Fill = true;
        public static ShowResult NextResult = ShowResult.Finished;

        /// <summary>The engine's services start it with the game.</summary>
        public static bool isInitialized => true;

        public static bool IsReady(string placementId) => Fill;

        public static void Show(string placementId, ShowOptions options) =>
            options?.resultCallback?.Invoke(IsReady(placementId) ? NextResult : ShowResult.Failed);
    }
}
