// Stands in for the Fyber SDK's Unity plugin (FyberPlugin): interstitial ads. A request is answered on the next
// frame through FyberCallback: an ad when the service has one to fill (Fyber.Fill), else "not available"; before
// Start it fails. A request made while one is on its way joins it. Starting an ad shows it at once (it holds the
// game's frames) and finishes it with the viewer's result (Fyber.NextResult).
using System;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat { INTERSTITIAL }

    public enum AdStatus { Finished, Skipped, Failed }

    public sealed class Fyber
    {
        /// <summary>The host's settings: whether the service has an ad to fill, and what the viewer does with it.</summary>
        public static bool Fill = true;
        public static AdStatus NextResult = AdStatus.Finished;

        internal static bool started;

        public static Fyber With(string appId) => new Fyber();

        public Fyber WithSecurityToken(string token) => this;

        public void Start() => started = true;
    }

    public static class FyberLogger
    {
        /// <summary>Switches the SDK's native log; the stand-in has none.</summary>
        public static void EnableLogging(bool enable)
        {
        }
    }

    public static class FyberCallback
    {
        public static event Action<string> NativeError;
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;

        internal static void Answer()
        {
            if (!Fyber.started) RequestFail?.Invoke(new RequestError { Description = "Fyber isn't started" });
            else if (Fyber.Fill) AdAvailable?.Invoke(new Ad());
            else AdNotAvailable?.Invoke(AdFormat.INTERSTITIAL);
        }

        internal static void Show(Ad ad)
        {
            var status = Fyber.NextResult;
            if (status != AdStatus.Failed) AdStarted?.Invoke(ad);
            AdFinished?.Invoke(new AdResult { Status = status, Message = new[] { "CLOSE_FINISHED", "CLOSE_ABORTED", "ERROR" }[(int)status] });
        }
    }

    public sealed class InterstitialRequester
    {
        private sealed class Network : MonoBehaviour
        {
            private void Update()
            {
                if (!asked) return;
                asked = false;
                FyberCallback.Answer();
            }
        }

        private static Network network;
        private static bool asked;

        public static InterstitialRequester Create() => new InterstitialRequester();

        public void Request()
        {
            if (network == null)
            {
                network = new GameObject("Fyber").AddComponent<Network>();
                UnityEngine.Object.DontDestroyOnLoad(network.gameObject);
            }
            asked = true;
        }
    }

    public sealed class Ad
    {
        public AdFormat AdFormat => AdFormat.INTERSTITIAL;

        public string PlacementId => "interstitial";

        public void Start() => FyberCallback.Show(this);
    }

    public sealed class AdResult
    {
        public AdStatus Status;
        public string Message;
    }

    public sealed class RequestError
    {
        public string Description;
    }
}
