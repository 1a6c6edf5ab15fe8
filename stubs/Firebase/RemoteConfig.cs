// Stand-in for Firebase.RemoteConfig (Firebase Unity SDK, absent here): holds the defaults the app sets; a fetch
// brings nothing new, so the values read are the defaults, and a key without one reads "" / false.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, object> Defaults = new Dictionary<string, object>();

        static FirebaseRemoteConfig()
        {
            PlayerLoop.ResetHooks.Add(Defaults.Clear);
        }

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            Defaults.Clear();
            foreach (var pair in defaults)
            {
                Defaults[pair.Key] = pair.Value;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            object value;
            Defaults.TryGetValue(key, out value);
            return new ConfigValue(value);
        }

        // Only the default namespace (null) holds values.
        public static ConfigValue GetValue(string key, string ns)
        {
            return ns == null ? GetValue(key) : new ConfigValue(null);
        }

        public static IEnumerable<string> GetKeysByPrefix(string prefix)
        {
            return Defaults.Keys.Where(k => k.StartsWith(prefix, StringComparison.Ordinal)).ToList();
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            return Task.CompletedTask;
        }

        // Nothing was fetched, so nothing new becomes active.
        public static bool ActivateFetched()
        {
            return false;
        }
    }

    public struct ConfigValue
    {
        private readonly object _value;

        internal ConfigValue(object value)
        {
            _value = value;
        }

        public string StringValue
        {
            get
            {
                if (_value is bool)
                {
                    return (bool)_value ? "true" : "false";
                }
                return Convert.ToString(_value, CultureInfo.InvariantCulture) ?? "";
            }
        }

        public bool BooleanValue
        {
            get
            {
                switch (StringValue.ToLowerInvariant())
                {
                    case "1": case "true": case "t": case "yes": case "y": case "on": return true;
                    default: return false;
                }
            }
        }
    }
}
