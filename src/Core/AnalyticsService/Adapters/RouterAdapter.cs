/*
 * Forwards every interface call to each adapter held by the analytics service, finding the
 * matching interface method by name through reflection. Each public method only hands its own name
 * and its full argument list to Route. Route resolves the MethodInfo once per name, caches it, and
 * invokes it on each adapter in turn. Beyond that cache, the router keeps only the service
 * reference it receives in its constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Assets.Core.AnalyticsService.Adapters
{
    class RouterAdapter : Services.Interfaces.IAnalyticsAdapter
    {
        Services.Interfaces.IAnalyticsService _service;
        /// <summary>
        /// This is the interface type rather than a concrete class, so one MethodInfo can be
        /// invoked on any implementing adapter, and each call dispatches to that adapter's own
        /// implementation.
        /// </summary>
        Type _type = typeof(Services.Interfaces.IAnalyticsAdapter);
        /// <summary>
        /// Maps method names to the methods found for them. Only successful lookups are stored, so
        /// a name that fails is looked up again on every call.
        /// </summary>
        Dictionary<string, MethodInfo> _methodCache = new Dictionary<string, MethodInfo>();

        public RouterAdapter(Services.Interfaces.IAnalyticsService service)
        {
            _service = service;
        }

        /// <summary>
        /// The parameters must match the interface method's full parameter list in count and order,
        /// optional ones included, because Invoke does not fill in defaults. A mismatch throws
        /// inside the per-adapter try, and that call is dropped for every adapter.
        /// </summary>
        void Route(string methodName, params object[] parameters)
        {
            // Without a service there is nowhere to route, so the call is ignored without any
            // error.
            if(null == _service)
                return;

            MethodInfo method = null;
            if(_methodCache.ContainsKey(methodName))
                method = _methodCache[methodName];
            else
            {
                try
                {
                    // GetMethod throws when more than one method has this name. That case and a
                    // name with no method both end the call without logging anything.
                    method = _type.GetMethod(methodName);
                }
                catch(Exception)
                {
                    method = null;
                }

                if(null == method)
                    return;
                _methodCache.Add(methodName, method);
            }

            var adapters = _service.GetAdapters();
            // Each adapter runs inside its own try, so an exception from one, such as a duplicate
            // key in a caller's attributes, does not stop the rest. Invoke wraps such errors in
            // TargetInvocationException, which the catch also takes.
            foreach(var adapter in adapters)
            {
                try
                {
                    method.Invoke(adapter, parameters);
                }
                catch(Exception)
                { }
            }
        }

        public void LogAddToCart(decimal? itemPrice = null, string currency = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            // The argument order here must mirror the interface signature exactly, because Route
            // passes the values on by position.
            Route("LogAddToCart", itemPrice, currency, itemName, itemType, itemId, customAttributes);
        }

        public void LogStartCheckout(decimal? totalPrice = null, string currency = null, int? itemCount = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogStartCheckout", totalPrice, currency, itemCount, customAttributes);
        }

        public void LogPurchase(decimal? price = null, string currency = null, bool? success = null, string itemName = null, string itemType = null, string itemId = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogPurchase", price, currency, success, itemName, itemType, itemId, customAttributes);
        }

        public void LogContentView(string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogContentView", contentName, contentType, contentId, customAttributes);
        }

        public void LogSearch(string query = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogSearch", query, customAttributes);
        }

        public void LogShare(string method = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogShare", method, contentName, contentType, contentId, customAttributes);
        }

        public void LogRating(int? rating = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogRating", rating, contentName, contentType, contentId, customAttributes);
        }

        public void LogSignUp(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogSignUp", method, success, customAttributes);
        }

        public void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogLogin", method, success, customAttributes);
        }

        public void LogInvite(string method = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogInvite", method, customAttributes);
        }

        public void LogTutorialBegin(Dictionary<string, object> customAttributes = null) {
            Route("LogTutorialBegin", customAttributes);
        }

        public void LogTutorialCompleted(Dictionary<string, object> customAttributes = null) {
            Route("LogTutorialCompleted", customAttributes);
        }

        public void LogLevelStart(string level = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogLevelStart", level, customAttributes);
        }

        public void LogLevelEnd(string level = null, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            Route("LogLevelEnd", level, score, success, customAttributes);
        }

        public void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            Route("LogCustom", eventName, customAttributes);
        }
    }
}
