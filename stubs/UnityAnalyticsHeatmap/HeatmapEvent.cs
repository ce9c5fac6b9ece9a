// Stands in for the Unity Analytics Heatmaps package's UnityAnalyticsHeatmap.HeatmapEvent: the analytics service.
// It accepts every event and records it in Sent.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace UnityAnalyticsHeatmap
{
    public static class HeatmapEvent
    {
        /// <summary>Every event sent, oldest first.</summary>
        public static readonly List<(string Name, Vector3 Position, float Time, Dictionary<string, object> Options)> Sent =
            new List<(string, Vector3, float, Dictionary<string, object>)>();

        public static AnalyticsResult Send(string eventName, Vector3 v, float time, Dictionary<string, object> options)
        {
            Sent.Add((eventName, v, time, options));
            return AnalyticsResult.Ok;
        }
    }
}
