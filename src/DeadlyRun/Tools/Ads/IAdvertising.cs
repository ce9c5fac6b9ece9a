using System;
using UnityEngine.Advertisements;

namespace DeadlyRun.Tools.Ads
{
    /// <summary>
    /// One ad format (rewarded video or interstitial), shown with a callback that gets the viewer's result.
    /// </summary>
    public interface IAdvertising
    {
        /// <summary>
        /// Shows an ad; key names the place it is shown from, for analytics.
        /// </summary>
        void Show(Action<ShowResult> callBack, string key);

        bool IsAvailable { get; }
    }
}
