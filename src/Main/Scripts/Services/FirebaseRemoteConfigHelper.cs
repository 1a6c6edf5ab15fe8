using Firebase.RemoteConfig;

namespace Assets.Main.Scripts.Services
{
	public static class FirebaseRemoteConfigHelper
	{
        public static int IntValue(this ConfigValue value)
        {
            return System.Convert.ToInt32("0" + value.StringValue);
        }

        public static float FloatValue(this ConfigValue value)
        {
            return System.Convert.ToSingle("0" + value.StringValue);
        }
    }
}
