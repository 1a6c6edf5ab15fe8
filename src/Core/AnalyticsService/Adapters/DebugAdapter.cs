/*
 * Stands in for a real analytics backend by writing one Debug.Log line per event and sending
 * nothing. Each line names the method and, for most events, one chosen argument in parentheses.
 * The other arguments and the customAttributes dictionary are never printed. It keeps no state.
 */
using Assets.Core.AnalyticsService.Services.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Core.AnalyticsService.Adapters
{
	class DebugAdapter : IAnalyticsAdapter
	{
		public DebugAdapter ()
		{
		}

		public void LogAddToCart(decimal? itemPrice = default(decimal?), string currency = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
		{
			// String concatenation turns a null argument into an empty string, so LogAddToCart
			// with no itemId prints "Analytics: LogAddToCart()" and does not throw.
			Debug.Log ("Analytics: LogAddToCart(" + itemId + ")");
		}

		public void LogStartCheckout(decimal? totalPrice = default(decimal?), string currency = null, int? itemCount = default(int?), Dictionary<string, object> customAttributes = null)
		{
			// The nullable decimal prints through ToString in the current culture, so 9.99m may
			// appear as 9.99 or 9,99; null prints nothing between the parentheses.
			Debug.Log ("Analytics: LogStartCheckout(" + totalPrice + ")");
		}

		public void LogPurchase(decimal? price = default(decimal?), string currency = null, bool? success = default(bool?), string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
		{
			Debug.Log ("Analytics: LogPurchase(" + itemId + ")");
		}

		public void LogContentView(string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
		{
			Debug.Log ("Analytics: LogContentView(" + contentName + ")");
		}

		public void LogSearch(string query = null, Dictionary<string, object> customAttributes = null)
		{
			Debug.Log ("Analytics: LogSearch(" + query + ")");
		}

		public void LogShare(string method = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
		{
			Debug.Log ("Analytics: LogShare(" + method + ")");
		}

		public void LogRating(int? rating = default(int?), string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
		{
			// This message has two spaces after the colon, which matters when filtering the log by
			// exact text.
			Debug.Log ("Analytics:  LogRating(" + rating + ")");
		}

		public void LogSignUp(string method = null, bool? success = default(bool?), Dictionary<string, object> customAttributes = null)
		{
			Debug.Log ("Analytics: LogSignUp(" + method + ")");
		}

		public void LogLogin(string method = null, bool? success = default(bool?), Dictionary<string, object> customAttributes = null)
		{
			Debug.Log ("Analytics: LogLogin(" + method + ")");
		}

		public void LogInvite(string method = null, Dictionary<string, object> customAttributes = null)
		{
			Debug.Log ("Analytics: LogInvite(" + method + ")");
		}

		public void LogTutorialBegin(Dictionary<string, object> customAttributes = null)
		{
			// Tutorial events show no argument, so their lines carry no parentheses.
			Debug.Log ("Analytics: LogTutorialBegin");
		}

		public void LogTutorialCompleted(Dictionary<string, object> customAttributes = null)
		{
			Debug.Log ("Analytics: LogTutorialCompleted");
		}

		public void LogLevelStart(string level = null, Dictionary<string, object> customAttributes = null)
		{
			Debug.Log ("Analytics: LogLevelStart(" + level + ")");
		}

		public void LogLevelEnd(string level = null, double? score = default(double?), bool? success = default(bool?), Dictionary<string, object> customAttributes = null)
		{
			// Only the level reaches the line; score and success are not printed.
			Debug.Log ("Analytics: LogLevelEnd(" + level + ")");
		}

		public void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
		{
			// A null eventName still logs, as empty parentheses.
			Debug.Log ("Analytics: LogCustom(" + eventName + ")");
		}
	}
}
