/*
 * Forwards every analytics call to the matching static method of Fabric Answers, passing the
 * arguments through unchanged and in the same order. It holds no state and does no copying,
 * defaulting or validation, so nulls and the caller's customAttributes dictionary reach Answers
 * exactly as given. The two tutorial events are sent as custom events through LogCustom rather
 * than through a dedicated Answers call.
 */
using System.Collections.Generic;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Fabric.Answers;

namespace Assets.Core.AnalyticsService.Adapters 
{
	class FabricAnswersAdapter: IAnalyticsAdapter 
	{
		/// <summary>
		/// Nothing to set up, since every Answers call used here is static.
		/// </summary>
		public FabricAnswersAdapter() 
		{
		}

		public void LogAddToCart(decimal? itemPrice = null,
			string currency = null,
			string itemName = null,
			string itemType = null,
			string itemId = null,
			Dictionary<string, object> customAttributes = null)
		{
			// Arguments bind by position, so reordering them here would silently swap fields of
			// the same type, such as itemName and itemType.
			Answers.LogAddToCart(
				itemPrice,
				currency,
				itemName,
				itemType,
				itemId,
				customAttributes
			);
		}

		public void LogStartCheckout(decimal? totalPrice = null,
			string currency = null,
			int? itemCount = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogStartCheckout(
				totalPrice,
				currency,
				itemCount,
				customAttributes
			);
		}

		public void LogPurchase(decimal? price = null,
			string currency = null,
			bool? success = null,
			string itemName = null,
			string itemType = null,
			string itemId = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogPurchase(
				price,
				currency,
				success,
				itemName,
				itemType,
				itemId,
				customAttributes
			);
		}

		public void LogContentView(string contentName = null,
			string contentType = null,
			string contentId = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogContentView(
				contentName,
				contentType,
				contentId,
				customAttributes
			);
		}

		public void LogSearch(string query = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogSearch(
				query,
				customAttributes
			);
		}

		public void LogShare(string method = null,
			string contentName = null,
			string contentType = null,
			string contentId = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogShare(
				method,
				contentName,
				contentType,
				contentId,
				customAttributes
			);
		}

		public void LogRating(int? rating = null,
			string contentName = null,
			string contentType = null,
			string contentId = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogRating(
				rating,
				contentName,
				contentType,
				contentId,
				customAttributes
			);
		}

		public void LogSignUp(string method = null,
			bool? success = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogSignUp(
				method,
				success,
				customAttributes
			);
		}

		public void LogLogin(string method = null,
			bool? success = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogLogin(
				method,
				success,
				customAttributes
			);
		}

		public void LogInvite(string method = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogInvite(
				method,
				customAttributes
			);
		}

		public void LogTutorialBegin (Dictionary<string, object> customAttributes = null)
		{
			// Sent through LogCustom as the custom event BeginTutorial, carrying the caller's
			// customAttributes unchanged.
			LogCustom ("BeginTutorial", customAttributes);
		}

		public void LogTutorialCompleted (Dictionary<string, object> customAttributes = null)
		{
			// Likewise sent as the custom event CompletedTutorial.
			LogCustom ("CompletedTutorial", customAttributes);
		}

		public void LogLevelStart(string level = null,
			Dictionary<string, object> customAttributes = null)
		{
			Answers.LogLevelStart(
				level,
				customAttributes
			);
		}

		public void LogLevelEnd(string level = null,
			double? score = null,
			bool? success = null,
			Dictionary<string, object> customAttributes = null)
		{
			// score and success stay nullable, so an omitted score reaches Answers as null, not
			// zero.
			Answers.LogLevelEnd(
				level,
				score,
				success,
				customAttributes
			);
		}

		/// <summary>
		/// Common exit for custom events, including both tutorial events above; eventName has no
		/// default and is passed on as given.
		/// </summary>
		public void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
		{
			Answers.LogCustom(
				eventName,
				customAttributes
			);
		}
	}
}
