/*
 * Serves interstitial ads through Fyber. The constructor attaches handlers to Fyber's static
 * callbacks, starts the SDK and requests a first ad. The ad field holds the ad that is ready to
 * show. It is set when an interstitial becomes available and cleared when none is available or
 * when one is shown. Failed requests, unavailability and finished ads each trigger a new request.
 * Once dontShow is set through Init or Disable, requests and shows stop.
 */
using System;
using UnityEngine.Advertisements;
using FyberPlugin;
using UnityEngine;
using DG.Tweening;

namespace DeadlyRun.Tools.Ads {
    public class InterstitialAds : IAdvertising {
        private const string APP_ID = "YOUR_FYBER_APP_ID";

        /// <summary>
        /// False while the constructor runs, so the constructor's own request is always sent.
        /// </summary>
        private bool dontShow;

        public void Init(bool dontShow)
        {
            this.dontShow = dontShow;
        }

        /// The placement was successfully requested and is now
        /// available for starting an Ad.
        private FyberPlugin.Ad ad;

        public InterstitialAds() {
            
            Debug.Log("Adv: Ad init start! --");
            FyberLogger.EnableLogging(true);
            // These handlers are attached to static events and never detached, so every instance
            // keeps receiving callbacks.
            FyberCallback.NativeError += this.OnNativeExceptionReceivedFromSDK;
            FyberCallback.AdAvailable += this.OnAdAvailable;
            FyberCallback.AdNotAvailable += this.OnAdNotAvailable;
            FyberCallback.RequestFail += this.OnRequestFail;
            FyberCallback.AdStarted += this.OnAdStarted;
            FyberCallback.AdFinished += this.OnAdFinished;

            Fyber.With(APP_ID).WithSecurityToken("YOUR_FYBER_SECURITY_TOKEN").Start();
            this.Request();
        }

        private void Request() {
            if (dontShow)
                return;
            InterstitialRequester.Create().Request();
        }

        private void OnAdNotAvailable(AdFormat adFormat) {
            // Only the interstitial format is handled; other formats are ignored.
            switch (adFormat) {
                case AdFormat.INTERSTITIAL:
                    ad = null;
                    this.Request();
                    break;
            }
        }

        private void OnRequestFail(RequestError error) {
            Debug.LogWarning("Adv: OnRequestError: " + error.Description);
            // Each failure asks again at once.
            this.Request();
        }

        private void OnAdAvailable(FyberPlugin.Ad ad) {
             switch (ad.AdFormat) {
                 case AdFormat.INTERSTITIAL:
                    Debug.Log("Adv: Ad available! " + ad.PlacementId);
                    this.ad = ad;
                    break;
             }
        }

        private void OnNativeExceptionReceivedFromSDK(string message) {
            Debug.LogError("Adv: Error: " + message);
        }

        public void OnAdStarted(FyberPlugin.Ad ad) { Debug.Log("Adv: Ad started!"); }

        public void OnAdFinished(FyberPlugin.AdResult result) {
            Debug.Log("Adv: Ad finished! " + result.Status + " - " + result.Message);
            this.Request();
        }

        public void Show(Action<ShowResult> callBack, string place) {
            // While disabled, callBack is not invoked at all.
            if (dontShow)
                return;
            if (IsAvailable) {
                Debug.Log("Adv: Trying to show ad");
                // The field is cleared after starting, so the same ad can't be started twice;
                // IsAvailable stays false until the next OnAdAvailable.
                ad.Start();
                ad = null;
                Analytics.An.ShowInterstitialAd(place);
                // Finished is reported as soon as the ad starts; OnAdFinished only requests the
                // next one.
                callBack?.Invoke(ShowResult.Finished);
            }
            else {
                Debug.Log("Adv: Ad not available");
                callBack?.Invoke(ShowResult.Failed);
            }
        }

        public bool IsAvailable => this.ad!=null;

        public void Disable()
        {
            dontShow = true;
        }
    }
}
