// Stand-in for Firebase.Analytics (Firebase Unity SDK, absent here): events and the current screen are recorded in
// memory (Events, Screen) instead of being sent.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventAddToCart = "add_to_cart";
        public const string EventBeginCheckout = "begin_checkout";
        public const string EventLogin = "login";
        public const string EventSearch = "search";
        public const string EventShare = "share";
        public const string EventSignUp = "sign_up";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string ParameterContent = "content";
        public const string ParameterContentType = "content_type";
        public const string ParameterCurrency = "currency";
        public const string ParameterItemCategory = "item_category";
        public const string ParameterItemId = "item_id";
        public const string ParameterItemName = "item_name";
        public const string ParameterLevel = "level";
        public const string ParameterPrice = "price";
        public const string ParameterQuantity = "quantity";
        public const string ParameterScore = "score";
        public const string ParameterSearchTerm = "search_term";
        public const string ParameterSignUpMethod = "sign_up_method";
        public const string ParameterValue = "value";

        internal static readonly List<KeyValuePair<string, Parameter[]>> Events = new List<KeyValuePair<string, Parameter[]>>();
        internal static string Screen;

        static FirebaseAnalytics()
        {
            PlayerLoop.ResetHooks.Add(() =>
            {
                Events.Clear();
                Screen = null;
            });
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            // Names and parameters are kept as given, unchecked; Firebase checks event names
            // against its naming rules and does not log events that break them.
            Events.Add(new KeyValuePair<string, Parameter[]>(name, parameters));
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            // screenClass is dropped here; the SDK records it along with the screen name.
            Screen = screenName;
        }
    }

    public class Parameter
    {
        internal readonly string Name;
        internal readonly object Value;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }
    }
}
