/*
 * Translates each analytics call into a Unity Analytics custom event, except purchases, which go
 * to Analytics.Transaction. Every other method builds one attribute dictionary from the caller's
 * attributes plus the named arguments that are non-null. It then hands that dictionary to
 * LogCustom with a fixed event name such as "AddToCart". Unlike the Firebase adapter, empty
 * strings are still added, since only null is checked. The class keeps no state between calls.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace Assets.Core.AnalyticsService.Adapters
{
    class UnityAnalyticsAdapter : Services.Interfaces.IAnalyticsAdapter
    {
        public UnityAnalyticsAdapter()
        {
        }

        public void LogAddToCart(decimal? itemPrice = null, string currency = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            // When a dictionary is passed in, the named values are added into a copy of it, so the
            // caller's dictionary is not changed by this call.
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            if(itemPrice != null)
                customAttributes.Add("itemPrice", itemPrice);
            if(currency != null)
                customAttributes.Add("currency", currency);
            if(itemName != null)
                customAttributes.Add("itemName", itemName);
            if(itemType != null)
                customAttributes.Add("itemType", itemType);
            if(itemId != null)
                customAttributes.Add("itemId", itemId);

            LogCustom("AddToCart", customAttributes);
        }

        public void LogStartCheckout(decimal? totalPrice = null, string currency = null, int? itemCount = null, Dictionary<string, object> customAttributes = null)
        {
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            // For example, totalPrice 9.99m and currency "EUR" with no count add two entries,
            // totalPrice and currency, after any custom ones.
            if(totalPrice != null)
                customAttributes.Add("totalPrice", totalPrice);
            if(currency != null)
                customAttributes.Add("currency", currency);
            if(itemCount != null)
                customAttributes.Add("itemCount", itemCount);

            LogCustom("StartCheckout", customAttributes);
        }

        public void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            // The item id, the currency and the price go straight to the transaction call; a null
            // price is sent as 0.
            Analytics.Transaction(itemId, price != null ? price.Value : 0, currency);
        }

        public void LogContentView(string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
        {
            // The same copy-then-add steps as LogAddToCart apply, with keys contentName,
            // contentType and contentId.
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            if(contentName != null)
                customAttributes.Add("contentName", contentName);
            if(contentType != null)
                customAttributes.Add("contentType", contentType);
            if(contentId != null)
                customAttributes.Add("contentId", contentId);

            LogCustom("ContentView", customAttributes);
        }

        public void LogSearch(string query = null, Dictionary<string, object> customAttributes = null)
        {
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            if(query != null)
                customAttributes.Add("query", query);

            LogCustom("Search", customAttributes);
        }

        public void LogShare(string method = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
        {
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            if(method != null)
                customAttributes.Add("method", method);
            if(contentName != null)
                customAttributes.Add("contentName", contentName);
            if(contentType != null)
                customAttributes.Add("contentType", contentType);
            if(contentId != null)
                customAttributes.Add("contentId", contentId);

            LogCustom("Share", customAttributes);
        }

        public void LogRating(int? rating = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
        {
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            // The rating is stored as an int; "rating" is a plain key in the attribute dictionary,
            // not a special parameter.
            if(rating != null)
                customAttributes.Add("rating", rating);
            if(contentName != null)
                customAttributes.Add("contentName", contentName);
            if(contentType != null)
                customAttributes.Add("contentType", contentType);
            if(contentId != null)
                customAttributes.Add("contentId", contentId);

            LogCustom("Rating", customAttributes);
        }

        public void LogSignUp(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            if(method != null)
                customAttributes.Add("method", method);
            // Success is added only when given, so a null success leaves the key out instead of
            // recording false.
            if(success != null)
                customAttributes.Add("success", success);

            LogCustom("SignUp", customAttributes);
        }

        public void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            if(method != null)
                customAttributes.Add("method", method);
            if(success != null)
                customAttributes.Add("success", success);

            LogCustom("Login", customAttributes);
        }

        public void LogInvite(string method = null, Dictionary<string, object> customAttributes = null)
        {
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            if(method != null)
                customAttributes.Add("method", method);

            LogCustom("Invite", customAttributes);
        }

        public void LogTutorialBegin(Dictionary<string, object> customAttributes = null) {
            // Unlike the other methods, a caller's dictionary is passed on as it is and not
            // copied, since nothing is added to it.
            if (customAttributes == null)
                customAttributes = new Dictionary<string, object>();

            LogCustom("TutorialBegin", customAttributes);
        }

        public void LogTutorialCompleted(Dictionary<string, object> customAttributes = null) {
            if (customAttributes == null)
                customAttributes = new Dictionary<string, object>();

            LogCustom("TutorialCompleted", customAttributes);
        }

        public void LogLevelStart(string level = null, Dictionary<string, object> customAttributes = null)
        {
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            // The level stays a string, so a level "5" is sent as text, not as a number.
            if(level != null)
                customAttributes.Add("level", level);

            LogCustom("LevelStart", customAttributes);
        }

        public void LogLevelEnd(string level = null, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);

            if(level != null)
                customAttributes.Add("level", level);
            if(score != null)
                customAttributes.Add("score", score);
            if(success != null)
                customAttributes.Add("success", success);

            LogCustom("LevelEnd", customAttributes);
        }

        public void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            // Every method except LogPurchase ends here. Null attributes can only arrive when
            // LogCustom is called directly, because the other methods always pass a dictionary.
            Analytics.CustomEvent(eventName, customAttributes);
        }
    }
}
