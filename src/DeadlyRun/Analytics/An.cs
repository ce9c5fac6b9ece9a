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
            Send("ShowVideoAd", Place(place));
        }

        public static void ShowInterstitialAd(string place)
        {
            Send("ShowInterstitialAd", Place(place));
        }

        /// <summary>
        /// A grant of currency or items: what, how many, where from, and the price paid ("_" when none).
        /// </summary>
        public static void Grant(string item, int amount, CurrencyItemType source, string price = "_")
        {
            Send("Grant", new Dictionary<string, object>
            {
                { "item", item }, { "amount", amount }, { "source", source.ToString() }, { "price", price }
            });
        }

        private static Dictionary<string, object> Place(string place) => new Dictionary<string, object> { { "place", place } };

        private static void Send(string eventName, Dictionary<string, object> options = null)
        {
            HeatmapEvent.Send(eventName, Vector3.zero, Time.time, options);
        }
    }
}
