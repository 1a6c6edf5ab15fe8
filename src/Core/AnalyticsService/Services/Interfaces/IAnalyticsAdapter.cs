/*
 * Declares one logging method for each kind of analytics event. Each method takes nullable details
 * and an optional dictionary of custom attributes. Every parameter except LogCustom's event name
 * defaults to null, so a caller can pass only the details it has.
 */
using System.Collections.Generic;

namespace Assets.Core.AnalyticsService.Services.Interfaces
{
    /// <summary>
    /// One method per name: RouterAdapter looks each one up by name alone.
    /// </summary>
    public interface IAnalyticsAdapter
    {
        /// <summary>
        /// itemPrice is a decimal?, so an unknown price stays null instead of reading as zero.
        /// </summary>
        void LogAddToCart(decimal? itemPrice = null, string currency = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null);
        void LogStartCheckout(decimal? totalPrice = null, string currency = null, int? itemCount = null, Dictionary<string, object> customAttributes = null);
        /// <summary>
        /// success is a bool?, so a purchase can be logged without saying how it ended.
        /// </summary>
        void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null);
        void LogContentView(string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null);
        void LogSearch(string query = null, Dictionary<string, object> customAttributes = null);
        void LogShare(string method = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null);
        /// <summary>
        /// rating is an int?, so a rating event can be sent with no value.
        /// </summary>
        void LogRating(int? rating = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null);
        void LogSignUp(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null);
        void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null);
        void LogInvite(string method = null, Dictionary<string, object> customAttributes = null);
        void LogTutorialBegin(Dictionary<string, object> customAttributes = null);
        void LogTutorialCompleted(Dictionary<string, object> customAttributes = null);
        void LogLevelStart(string level = null, Dictionary<string, object> customAttributes = null);
        /// <summary>
        /// score and success are both nullable, and either can be left out.
        /// </summary>
        void LogLevelEnd(string level = null, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null);
        /// <summary>
        /// This is the only method with a required argument, because the event name has no default.
        /// </summary>
        void LogCustom(string eventName, Dictionary<string, object> customAttributes = null);
    }
}
