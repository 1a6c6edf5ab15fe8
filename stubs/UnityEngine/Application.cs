// Stand-in for UnityEngine.Application, Screen, ScreenOrientation, SleepTimeout and SystemLanguage (Unity engine,
// absent here): persistentDataPath is UNITY_PERSISTENT_DATA_PATH, else ./persistent; the language is English; the
// screen is 1080 x 1920, portrait; the advertising id is a stable local id made from this machine and user. Quit
// writes PlayerPrefs, as Unity does when the application quits.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "persistent" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>
        /// The identifier is fixed here, whereas Unity returns the bundle identifier from the
        /// player settings.
        /// </summary>
        public static string identifier { get { return "com.dg.minirummi"; } }

        /// <summary>
        /// This stub only saves and returns. Unlike Unity's Quit, the program keeps running
        /// afterwards.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The callback runs at once, before this returns, with tracking on and an empty error.
        /// Unity's request is asynchronous and returns false on platforms that don't support it.
        /// </summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
            delegateMethod(new Guid(hash).ToString().ToUpperInvariant(), true, "");
            return true;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
}
