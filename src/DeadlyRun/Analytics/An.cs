using System.Collections.Generic;
using UnityAnalyticsHeatmap;
using UnityEngine;

namespace DeadlyRun.Analytics
{
    /// <summary>
    /// Sends one analytics event per call.
    /// </summary>
    public static class An
    {
        public static void Respawn()
        {
            Send("Respawn");
        }

        public static void Fall()
        {
            Send("Fall");
        }

        public static void ShowVideoAd(string place)
        {
            Send("ShowVideoAd", place);
        }

        public static void ShowInterstitialAd(string place)
        {
            Send("ShowInterstitialAd", place);
        }

        private static void Send(string eventName, string place = null)
        {
            var options = place == null ? null : new Dictionary<string, object> { { "place", place } };
            HeatmapEvent.Send(eventName, Vector3.zero, Time.time, options);
        }
    }
}
