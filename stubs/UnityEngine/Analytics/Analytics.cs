// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics, absent here): events and transactions are recorded
// in memory, nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        internal static readonly List<KeyValuePair<string, object>> Recorded = new List<KeyValuePair<string, object>>();

        static Analytics()
        {
            PlayerLoop.ResetHooks.Add(Recorded.Clear);
        }

        /// <summary>
        /// This stub always returns Ok. Unity's can return other results, such as NotInitialized or
        /// AnalyticsDisabled.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Recorded.Add(new KeyValuePair<string, object>(customEventName, eventData));
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            Recorded.Add(new KeyValuePair<string, object>("transaction", productId + " " + amount + " " + currency));
            return AnalyticsResult.Ok;
        }
    }
}
