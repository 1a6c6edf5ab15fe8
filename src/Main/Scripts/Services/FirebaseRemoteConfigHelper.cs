/*
 * Extension methods read a Remote Config value's string as an int or a float, parsing with the
 * invariant culture and treating a null or empty string as 0.
 */
using System.Globalization;
using Firebase.RemoteConfig;

namespace Assets.Main.Scripts.Services
{
	public static class FirebaseRemoteConfigHelper
	{
        public static int IntValue(this ConfigValue value)
        {
            return System.Convert.ToInt32(string.IsNullOrEmpty(value.StringValue) ? "0" : value.StringValue, CultureInfo.InvariantCulture);
        }

        public static float FloatValue(this ConfigValue value)
        {
            return System.Convert.ToSingle(string.IsNullOrEmpty(value.StringValue) ? "0" : value.StringValue, CultureInfo.InvariantCulture);
        }
    }
}
