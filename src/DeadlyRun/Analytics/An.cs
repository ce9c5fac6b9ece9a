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

        /// <summary>
        /// A grant of currency or items: what, how many, where from, and the price paid ("_" when none).
        /// </summary>
        public static void Grant(string item, int amount, CurrencyItemType source, string price = "_")
        {
            HeatmapEvent.Send("Grant", Vector3.zero, Time.time, new Dictionary<string, object>
            {
                { "item", item }, { "amount", amount }, { "source", source.ToString() }, { "price", price }
            });
        }

        private static void Send(string eventName, string place = null)
        {
            var options = place == null ? null : new Dictionary<string, object> { { "place", place } };
            HeatmapEvent.Send(eventName, Vector3.zero, Time.time, options);
        }
    }
}
