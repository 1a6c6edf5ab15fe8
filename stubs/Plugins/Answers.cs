// Stand-in for Fabric.Answers (Fabric/Crashlytics Answers plugin, absent here): each event is recorded in memory
// (Events: name and attributes) instead of being sent.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        internal static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

        static Answers()
        {
            // Events stay in memory until the engine reset hooks clear them, whereas the Fabric
            // plugin sends each event off the device.
            PlayerLoop.ResetHooks.Add(Events.Clear);
        }

        public static void LogAddToCart(decimal? itemPrice, string currency, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes)
        {
            Record("AddToCart", customAttributes, "itemPrice", itemPrice, "currency", currency, "itemName", itemName, "itemType", itemType, "itemId", itemId);
        }

        public static void LogStartCheckout(decimal? totalPrice, string currency, int? itemCount, Dictionary<string, object> customAttributes)
        {
            Record("StartCheckout", customAttributes, "totalPrice", totalPrice, "currency", currency, "itemCount", itemCount);
        }

        public static void LogPurchase(decimal? price, string currency, bool? success, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes)
        {
            Record("Purchase", customAttributes, "price", price, "currency", currency, "success", success, "itemName", itemName, "itemType", itemType, "itemId", itemId);
        }

        public static void LogContentView(string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes)
        {
            Record("ContentView", customAttributes, "contentName", contentName, "contentType", contentType, "contentId", contentId);
        }

        public static void LogSearch(string query, Dictionary<string, object> customAttributes)
        {
            Record("Search", customAttributes, "query", query);
        }

        public static void LogShare(string method, string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes)
        {
            Record("Share", customAttributes, "method", method, "contentName", contentName, "contentType", contentType, "contentId", contentId);
        }

        public static void LogRating(int? rating, string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes)
        {
            Record("Rating", customAttributes, "rating", rating, "contentName", contentName, "contentType", contentType, "contentId", contentId);
        }

        public static void LogSignUp(string method, bool? success, Dictionary<string, object> customAttributes)
        {
            Record("SignUp", customAttributes, "method", method, "success", success);
        }

        public static void LogLogin(string method, bool? success, Dictionary<string, object> customAttributes)
        {
            Record("Login", customAttributes, "method", method, "success", success);
        }

        public static void LogInvite(string method, Dictionary<string, object> customAttributes)
        {
            Record("Invite", customAttributes, "method", method);
        }

        public static void LogLevelStart(string level, Dictionary<string, object> customAttributes)
        {
            Record("LevelStart", customAttributes, "level", level);
        }

        public static void LogLevelEnd(string level, double? score, bool? success, Dictionary<string, object> customAttributes)
        {
            Record("LevelEnd", customAttributes, "level", level, "score", score, "success", success);
        }

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes)
        {
            Record(eventName, customAttributes);
        }

        // The given fields (name, value pairs) that have a value, over the custom attributes.
        private static void Record(string name, Dictionary<string, object> customAttributes, params object[] fields)
        {
            var attributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
            for (var i = 0; i < fields.Length; i += 2)
            {
                if (fields[i + 1] != null)
                {
                    attributes[(string)fields[i]] = fields[i + 1];
                }
            }
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(name, attributes));
        }
    }
}
