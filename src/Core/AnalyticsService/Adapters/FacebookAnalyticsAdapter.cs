/*
 * Sends analytics events through the Facebook Unity SDK's FB.LogAppEvent. Methods such as
 * LogAddToCart call InitFB, copy the attributes, add their fb_ keys and the stored push token,
 * then log a standard event. LogShare, LogLogin, LogInvite, LogLevelStart and LogLevelEnd hand
 * their copy to LogCustom, which initializes, copies and adds the token again before logging under
 * a plain name. The token key appears only after LogPushToken has run, and the two tutorial
 * methods bypass all of this.
 */
using System.Collections.Generic;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Facebook.Unity;

namespace Assets.Core.AnalyticsService.Adapters 
{
	/// <summary>
	/// Maps each analytics call onto a Facebook app event. It fills the standard fb_ parameter keys
	/// and appends the stored push token whenever one is set. The caller's customAttributes
	/// dictionary is copied, not written into. Keys set here overwrite caller values with the same
	/// name in the copy, and the caller's dictionary stays as it was.
	/// </summary>
	class FacebookAnalyticsAdapter: IAnalyticsAdapter 
	{
		/// <summary>
		/// Becomes true once the SDK is found initialized or once this instance has called FB.Init;
		/// from then on InitFB returns at once.
		/// </summary>
		private bool _initialized;

		/// <summary>
		/// Event name and parameter key for push-token reporting; the key is also reused to attach
		/// the token to every other event.
		/// </summary>
		private static string _pushTokenEventName = "fb_mobile_obtain_push_token";
		private static string _pushTokenEventParameter = "fb_device_token";
		/// <summary>
		/// Null until LogPushToken runs, and while null or empty no token key is added.
		/// </summary>
		private string _token;

		public FacebookAnalyticsAdapter() 
		{
			InitFB ();
		}

		private void InitFB() 
		{
			// Picks up an initialization done elsewhere. Otherwise the flag is set before FB.Init,
			// so later calls don't start a second Init while the first is pending, and
			// FB.ActivateApp runs as the completion callback.
			if (!_initialized) _initialized = FB.IsInitialized;
			if (_initialized) return;
			_initialized = true;

			if (!FB.IsInitialized) {
				FB.Init (FB.ActivateApp, null, null);
			}
		}

		public void LogPushToken (string token)
		{
			// Stored first, so LogCustom writes the same key again with the same value, and every
			// later event carries it too.
			_token = token;
			LogCustom (_pushTokenEventName, new Dictionary<string, object> {
				{ _pushTokenEventParameter, _token }
			});
		}

		public void LogAddToCart(decimal? itemPrice = null,
			string currency = null,
			string itemName = null,
			string itemType = null,
			string itemId = null,
			Dictionary<string, object> customAttributes = null)
		{
			InitFB();

			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_content_id"] = itemId;
			customAttributes["fb_content_type"] = itemType;
			customAttributes["fb_currency"] = currency;
			customAttributes["itemPrice"] = itemPrice;
			customAttributes["itemName"] = itemName;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			// The decimal price is cast to float? as the value to sum: null stays null, and 19.99m
			// becomes the nearest float, so sums can drift by fractions of a cent.
			FB.LogAppEvent("fb_mobile_add_to_cart", (float?)itemPrice, customAttributes);
		}

		public void LogStartCheckout(decimal? totalPrice = null,
			string currency = null,
			int? itemCount = null,
			Dictionary<string, object> customAttributes = null)
		{
			InitFB();

			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			// itemCount goes in as a nullable int; totalPrice is both the summed value and a plain
			// attribute.
			customAttributes["fb_num_items"] = itemCount;
			customAttributes["fb_currency"] = currency;
			customAttributes["totalPrice"] = totalPrice;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			FB.LogAppEvent("fb_mobile_initiated_checkout", (float?)totalPrice, customAttributes);
		}

		public void LogPurchase(decimal? price = null,
			string currency = null,
			bool? success = null,
			string itemName = null,
			string itemType = null,
			string itemId = null,
			Dictionary<string, object> customAttributes = null)
		{
			InitFB();

			if (price == null) price = 0;
			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_success"] = success;
			customAttributes["fb_content_type"] = itemType;
			customAttributes["fb_content_id"] = itemId;
			customAttributes["itemName"] = itemName;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;
		}

		public void LogContentView(string contentName = null,
			string contentType = null,
			string contentId = null,
			Dictionary<string, object> customAttributes = null)
		{
			InitFB();

			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_content_type"] = contentType;
			customAttributes["fb_content_id"] = contentId;
			customAttributes["contentName"] = contentName;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			// Content views log attributes only, with no value to sum.
			FB.LogAppEvent("fb_mobile_content_view", null, customAttributes);
		}

		public void LogSearch(string query = null,
			Dictionary<string, object> customAttributes = null)
		{
			InitFB();

			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_search_string"] = query;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			FB.LogAppEvent("fb_mobile_search", null, customAttributes);
		}

		public void LogShare(string method = null,
			string contentName = null,
			string contentType = null,
			string contentId = null,
			Dictionary<string, object> customAttributes = null)
		{
			// No InitFB call here, because LogCustom performs it before logging.
			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_registration_method"] = method;
			customAttributes["contentName"] = contentName;
			customAttributes["fb_content_type"] = contentType;
			customAttributes["fb_content_id"] = contentId;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			LogCustom ("Share", customAttributes);
		}

		public void LogRating(int? rating = null,
			string contentName = null,
			string contentType = null,
			string contentId = null,
			Dictionary<string, object> customAttributes = null)
		{
			InitFB();

			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_content_type"] = contentType;
			customAttributes["fb_content_id"] = contentId;
			customAttributes["contentName"] = contentName;
			// A caller-supplied maximum wins, otherwise 5 is used. For example, rating 4 with no
			// max logs value 4 and max 5, while a caller passing 10 keeps 10.
			if (!customAttributes.ContainsKey("fb_max_rating_value")) customAttributes["fb_max_rating_value"] = 5;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			// The int? rating converts implicitly to float?, so a null rating logs with no value.
			FB.LogAppEvent("fb_mobile_rate", rating, customAttributes);
		}

		public void LogSignUp(string method = null,
			bool? success = null,
			Dictionary<string, object> customAttributes = null)
		{
			InitFB();

			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_registration_method"] = method;
			customAttributes["fb_success"] = success;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			FB.LogAppEvent("fb_mobile_complete_registration", null, customAttributes);
		}

		public void LogLogin(string method = null,
			bool? success = null,
			Dictionary<string, object> customAttributes = null)
		{
			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_registration_method"] = method;
			customAttributes["fb_success"] = success;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			LogCustom ("Login", customAttributes);
		}

		public void LogInvite(string method = null,
			Dictionary<string, object> customAttributes = null)
		{
			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			// A null or empty method leaves this key out, unlike LogLogin and LogShare, which
			// always write it, even as null.
			if (!string.IsNullOrEmpty (method)) customAttributes["fb_registration_method"] = method;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			LogCustom ("Invite", customAttributes);
		}

		public void LogTutorialBegin (Dictionary<string, object> customAttributes = null)
		{
			// Logged directly, with no InitFB, no copy and no push token, so the caller's
			// dictionary, possibly null, goes to the SDK as is.
			FB.LogAppEvent ("BeginTutorial", null, customAttributes);
		}

		public void LogTutorialCompleted (Dictionary<string, object> customAttributes = null)
		{
			// Same direct path as LogTutorialBegin, under the standard tutorial-completion event
			// name.
			FB.LogAppEvent ("fb_mobile_tutorial_completion", null, customAttributes);
		}

		public void LogLevelStart(string level = null,
			Dictionary<string, object> customAttributes = null)
		{
			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_level"] = level;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			LogCustom ("LevelStart", customAttributes);
		}

		public void LogLevelEnd(string level = null,
			double? score = null,
			bool? success = null,
			Dictionary<string, object> customAttributes = null)
		{
			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			customAttributes["fb_level"] = level;
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;

			LogCustom ("LevelEnd", customAttributes);
		}

		public void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
		{
			InitFB();

			// Copies again even when given a dictionary another method here already copied, so
			// routing through LogCustom never alters the caller's object.
			customAttributes = customAttributes == null ? new Dictionary<string, object>() : new Dictionary<string, object>(customAttributes);
			if (!string.IsNullOrEmpty (_token)) customAttributes [_pushTokenEventParameter] = _token;
			// Custom events carry no value to sum.
			FB.LogAppEvent(eventName, null, customAttributes);
		}
	}
}
