/*
 * Shows rewarded video through a Unity Ads zone. Show suspends the game through
 * AdSuspendController, wraps the caller's callback to record analytics when the result is
 * Finished, and plays only if the zone is ready. IsAvailable logs the SDK state and returns the
 * zone's readiness.
 */
using System;
using System.Security.Policy;
using DeadlyRun.Configs;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Advertisements;

namespace DeadlyRun.Tools.Ads
{
    public class VideoAds : IAdvertising
    {
        private const string ZoneId = "rewardedVideoZone";

        public void Show(Action<ShowResult> callBack, string place)
        {
            AdSuspendController.IngameSuspend();
            // An analytics error is logged and swallowed, so callBack still runs with the result.
            Action<ShowResult> callBackWrapper = result =>
            {
                try
                {
                    if (result == ShowResult.Finished)
                    {
                        Analytics.An.ShowVideoAd(place);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                callBack(result);
            };

            Debug.Log($"Advertisement initialized: {Advertisement.isInitialized}");
            Debug.Log($"Advertisement ready: {Advertisement.IsReady(ZoneId)}");
            // When the zone isn't ready, nothing is shown and callBack is never called, although
            // the suspend above has already happened.
            if (Advertisement.IsReady(ZoneId))
            {
                var options = new ShowOptions { resultCallback = callBackWrapper };
                Advertisement.Show(ZoneId, options);
            }
        }

        public bool IsAvailable
        {
            get
            {
                Debug.Log($"Advertisement initialized: {Advertisement.isInitialized}");
                Debug.Log($"Advertisement ready: {Advertisement.IsReady(ZoneId)}");
                return Advertisement.IsReady(ZoneId);
            }
        }
    }
}
