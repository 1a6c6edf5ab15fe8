/*
 * Turns each analytics call into a Firebase Analytics event or a current-screen record. Most
 * methods follow one pattern. PrepareCustomParameters converts the caller's attribute dictionary
 * into Firebase parameters. Standard Firebase parameters are then appended only for arguments that
 * are non-null or non-empty, and the array is passed to FirebaseAnalytics.LogEvent. LogLevelStart
 * can follow its event with a second one through LogCustom, which also shortens long event names.
 * The class holds no state, so calls can come in any order; it meets the same interface as the
 * Unity adapter and the router that forwards calls to every registered adapter.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Analytics;

namespace Assets.Core.AnalyticsService.Adapters
{
    class FirebaseAnalyticsAdapter : Services.Interfaces.IAnalyticsAdapter
    {
        public FirebaseAnalyticsAdapter()
        {
        }

        /// <summary>
        /// Quantity is fixed at 1 whatever the arguments, and the price is sent as given, not
        /// multiplied by any count. A null price and null or empty texts leave their parameters
        /// out, so the event may carry only the custom attributes plus the quantity.
        /// </summary>
        public void LogAddToCart(decimal? itemPrice = null, string currency = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            var parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));
            parameters.Add(new Parameter(FirebaseAnalytics.ParameterQuantity, 1));

            if(itemPrice != null)
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterPrice, (double)itemPrice.Value));

            if(!string.IsNullOrEmpty(currency))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterCurrency, currency));

            if(!string.IsNullOrEmpty(itemName))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterItemName, itemName));

            if(!string.IsNullOrEmpty(itemType))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterItemCategory, itemType));

            if(!string.IsNullOrEmpty(itemId))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterItemId, itemId));

            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAddToCart, parameters.ToArray());
        }

        public void LogStartCheckout(decimal? totalPrice = null, string currency = null, int? itemCount = null, Dictionary<string, object> customAttributes = null)
        {
            var parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));
            // Quantity 1 goes in first only when no itemCount is given; otherwise the itemCount
            // added below is the event's one quantity.
            if(itemCount == null)
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterQuantity, 1));

            // The total is sent under the Firebase value parameter rather than the price
            // parameter, converted from decimal to double as in LogAddToCart.
            if(totalPrice != null)
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterValue, (double)totalPrice.Value));

            if(!string.IsNullOrEmpty(currency))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterCurrency, currency));

            if(itemCount != null)
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterQuantity, (double)itemCount.Value));

            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventBeginCheckout, parameters.ToArray());
        }

        public void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
        }

        public void LogContentView(string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
        {
            // Records contentName and contentType as the current screen name and screen class
            // instead of logging an event through LogEvent.
            FirebaseAnalytics.SetCurrentScreen(contentName, contentType);
        }

        public void LogSearch(string query = null, Dictionary<string, object> customAttributes = null)
        {
            var parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));

            if(!string.IsNullOrEmpty(query))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterSearchTerm, query));

            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSearch, parameters.ToArray());
        }

        public void LogShare(string method = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
        {
            var parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));

            if(!string.IsNullOrEmpty(contentType))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterContentType, contentType));

            // The content id is sent under the item id parameter, not under a content id key.
            if(!string.IsNullOrEmpty(contentId))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterItemId, contentId));

            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventShare, parameters.ToArray());
        }

        public void LogRating(int? rating = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
        {
            var parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));

            // The rating is carried in the quantity parameter, e.g. rating 4 gives quantity 4, and
            // the event itself has the custom name "rating".
            if(rating != null)
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterQuantity, rating.Value));

            if(!string.IsNullOrEmpty(contentName))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterContent, contentName));

            if(!string.IsNullOrEmpty(contentType))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterContentType, contentType));

            if(!string.IsNullOrEmpty(contentId))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterItemId, contentId));

            FirebaseAnalytics.LogEvent("rating", parameters.ToArray());
        }

        public void LogSignUp(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            // Sign-up events are logged only when success is true; null and false both return
            // before any parameter is built or sent.
            if(!(success != null && success.Value))
                return;

            var parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));

            if(!string.IsNullOrEmpty(method))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterSignUpMethod, method));

            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSignUp, parameters.ToArray());
        }

        public void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            // The login event carries the custom attributes alone; no standard parameters are
            // added here.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin, PrepareCustomParameters(customAttributes));
        }

        public void LogInvite(string method = null, Dictionary<string, object> customAttributes = null)
        {
            var parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));

            // The invite method is sent under the content type parameter of the custom "invite"
            // event.
            if(!string.IsNullOrEmpty(method))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterContentType, method));

            FirebaseAnalytics.LogEvent("invite", parameters.ToArray());
        }

        public void LogTutorialBegin(Dictionary<string, object> customAttributes = null)
        {
            List<Parameter> parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));

            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin, parameters.ToArray());
        }

        public void LogTutorialCompleted(Dictionary<string, object> customAttributes = null)
        {
            List<Parameter> parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete, parameters.ToArray());
        }

        public void LogLevelStart(string level = null, Dictionary<string, object> customAttributes = null)
        {
            var parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));
            if(!string.IsNullOrEmpty(level))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterLevel, level));

            // The start event is sent before the milestone check, so a milestone level produces
            // two events in this order: level_start, then the milestone event.
            FirebaseAnalytics.LogEvent("level_start", parameters.ToArray());

            if (string.IsNullOrEmpty(level))
                return;

            // A level that is not an integer text has no milestone, so nothing more is logged.
            int levelIntValue;
            if (!int.TryParse(level, out levelIntValue))
                return;
            // Only these listed values trigger the extra event. Its name is built from the
            // original text, not the parsed number, so "20" gives "level20", while "020", which
            // also parses to 20, gives "level020".
            if (levelIntValue == 15 || levelIntValue == 20 || levelIntValue == 25 || levelIntValue == 30
                || levelIntValue == 35 || levelIntValue == 50 || levelIntValue == 60 || levelIntValue == 100)
            {
                // Null attributes are passed, so the milestone event carries no parameters.
                LogCustom(string.Format("level{0}", level), null);
            }
        }

        public void LogLevelEnd(string level = null, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            var parameters = new List<Parameter>(PrepareCustomParameters(customAttributes));
            if(!string.IsNullOrEmpty(level))
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterLevel, level));

            // The score is already a double and goes in unconverted, while the level is sent as
            // text even when it is numeric.
            if(score != null)
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterScore, score.Value));

            FirebaseAnalytics.LogEvent("level_end", parameters.ToArray());
        }

        public void LogCustom(string eventName, Dictionary<string, object> customAttributes = null) {
            // Names longer than 40 characters are cut to their first 40, e.g. a 45-character name
            // loses its last 5; a name of exactly 40 characters is kept whole.
            if (eventName.Length >= 40) {
                eventName = eventName.Substring(0, 40);
            }
            FirebaseAnalytics.LogEvent(eventName, PrepareCustomParameters(customAttributes));
        }

        /// <summary>
        /// Converts each attribute into one Parameter, numeric when the value's text parses as a
        /// double and text otherwise. A null dictionary yields an empty array, which callers copy
        /// into a list and extend. The parameters follow the dictionary's enumeration order.
        /// </summary>
        Parameter[] PrepareCustomParameters(Dictionary<string, object> customAttributes = null)
        {
            var parameters = new List<Parameter>();
            if(customAttributes == null)
                return parameters.ToArray();

            //iterate through custom attributes
            foreach(var kv in customAttributes)
            {
                // Parsing uses the value's ToString text and the current culture. An int 3 becomes
                // 3.0, the string "12" also becomes 12.0, and true becomes the text "True".
                var value = kv.Value;
                double doubleValue;
                //add the parameter as a double if its text parses as a number, otherwise as a string
                if (double.TryParse(value.ToString(), out doubleValue))
                {
                    parameters.Add(new Parameter(kv.Key, doubleValue));
                }
                else
                {
                    parameters.Add(new Parameter(kv.Key, kv.Value.ToString()));
                }
            }

            return parameters.ToArray();
        }
    }
}
