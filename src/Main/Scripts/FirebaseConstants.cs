/*
 * Holds the parameter names the game reads from Firebase Remote Config and the field names it uses
 * in the Realtime Database member tree. It also builds the login and leaderboard request URLs. The
 * key classes are plain lookup tables grouped by feature. Callers such as BadgeModel,
 * CheckpointModel, ApplicationModel and AdTimerService pass these keys to
 * FirebaseRemoteConfig.GetValue and convert the result with FirebaseRemoteConfigHelper. Changing a
 * string here changes which remote parameter or database field is used, so each value must match
 * the name configured in Firebase. The CloudFunctions helpers only build strings and keep no
 * state.
 */
using System.Security.Cryptography;
using System.Text;
using Assets.Main.Scripts.Services;

namespace Assets.Main.Scripts
{
    public class FirebaseConstants
    {
        public static class RemoteConfig
        {
            /// <summary>
            /// Rewarded-video settings come as base values plus separate increment keys, and the
            /// last two keys are interstitial counts.
            /// </summary>
            public static class RewardedVideo
            {
                public static readonly string MaxIteration              = "RewardedVideoMaxIteration";
                public static readonly string Interval                  = "RewardedVideoIntervalSeconds";
                public static readonly string IntervalIncrement         = "RewardedVideoIntervalIncrementSeconds";
                public static readonly string Diamonds                  = "RewardedVideoDiamonds";
                public static readonly string DiamondsIncrement         = "RewardedVideoDiamondsIncrement";
                public static readonly string InterstitialCount = "RewardedVideoInterstitialCount";
                public static readonly string GameOverInterstitialCount = "RewardedVideoGameOverInterstitialCount";
            }

            /// <summary>
            /// There is one reward key for each day, Day1 through Day7, so a caller choosing a key
            /// by day number must stay within these seven.
            /// </summary>
            public static class DailyBonus
            {
                public static readonly string Day1 = "DailyBonusRewardDay1";
                public static readonly string Day2 = "DailyBonusRewardDay2";
                public static readonly string Day3 = "DailyBonusRewardDay3";
                public static readonly string Day4 = "DailyBonusRewardDay4";
                public static readonly string Day5 = "DailyBonusRewardDay5";
                public static readonly string Day6 = "DailyBonusRewardDay6";
                public static readonly string Day7 = "DailyBonusRewardDay7";
            }
            
            /// <summary>
            /// Each booster has a base price key and a matching increment key, and MinimumLevel and
            /// UnlockLevel are two distinct parameters.
            /// </summary>
            public static class Booster
            {
                public static readonly string MinimumLevel   = "BoosterPriceIncrementMinimumLevel";
                public static readonly string JokerPrice     = "BoosterJokerPrice";
                public static readonly string JokerIncrement = "BoosterJokerPriceIncrement";
                public static readonly string HorizontalBombPrice     = "BoosterHorizontalBombPrice";
                public static readonly string HorizontalBombIncrement = "BoosterHorizontalBombPriceIncrement";
                public static readonly string VerticalBombPrice       = "BoosterVerticalBombPrice";
                public static readonly string VerticalBombIncrement   = "BoosterVerticalBombPriceIncrement";
                public static readonly string TntPrice       = "BoosterTNTPrice";
                public static readonly string TntIncrement   = "BoosterTNTPriceIncrement";
                public static readonly string TurnUseCount = "BoosterTurnUseCount";
                public static readonly string UnlockLevel = "BoosterUnlockLevel";
            }

            public static class Facebook
            {
                public static readonly string LoginReward = "FacebookLoginReward";
            }

            /// <summary>
            /// Match reward keys exist only for the counts 5 through 9.
            /// </summary>
            public static class Matches
            {
                public static readonly string Reward5 = "MatchReward5";
                public static readonly string Reward6 = "MatchReward6";
                public static readonly string Reward7 = "MatchReward7";
                public static readonly string Reward8 = "MatchReward8";
                public static readonly string Reward9 = "MatchReward9";
            }

            /// <summary>
            /// BadgeModel reads MinimumLevel, Multiplier, MultiplierIncrementLevel and
            /// MultiplierIncrement on every Has and GetReward call. It reads InterstitialLevels as
            /// a comma-separated list of level numbers in HasInterstitial.
            /// </summary>
            public static class Badges
            {
                public static readonly string MinimumLevel = "BadgeMinimumLevel";
                
                public static readonly string Multiplier = "BadgeRewardMultiplier";
                public static readonly string MultiplierIncrementLevel = "BadgeRewardMultiplierIncrementLevel";
                public static readonly string MultiplierIncrement = "BadgeRewardMultiplierIncrement";

                public static readonly string InterstitialLevels = "BadgeInterstitialLevels";
            }
            
            public static class LuckyNumber
            {
                public static readonly string Multiplier = "LuckyNumberMultiplier";
                public static readonly string RewardMin = "LuckyNumberRewardMin";
                public static readonly string RewardMax = "LuckyNumberRewardMax";
            }

            public static class Popups
            {
                public static readonly string Turns = "PopupTurns";
            }
            
            /// <summary>
            /// ShowOnlyBestMinimum has no "Hints" prefix, unlike its sibling, so the remote
            /// parameter must be named without it.
            /// </summary>
            public static class Hints
            {
                public static readonly string ShowOnlyBest = "HintsShowOnlyBest";
                public static readonly string ShowOnlyBestMinimum = "ShowOnlyBestMinimum";
            }

            public static class Ice
            {
                public static readonly string Minimum = "IceMinimumLevel";
                public static readonly string Prefix = "IceLevel";
            }

            public static class Concrete
            {
                public static readonly string Minimum = "ConcreteMinimumLevel";
                public static readonly string Prefix = "ConcreteLevel";
            }

            public static class Scoring
            {
                public static readonly string LevelScoreRanges = "ScoringLevelScores";
                public static readonly string CalculationExpression = "ScoringCalculateExpression";
                public static readonly string BonusOnlyCalculationExpression = "ScoringBonusOnlyCalculateExpression";
                public static readonly string BonusShowString = "ScoreBonusShowString";
            }

            /// <summary>
            /// CheckpointModel reads both keys on every Has and Calculate call. Minimum is the
            /// lowest level that can hold a checkpoint, and Mod is the spacing between checkpoint
            /// levels.
            /// </summary>
            public static class Checkpoint
            {
                public static readonly string Minimum = "CheckpointMinimumLevel";
                public static readonly string Mod = "CheckpointMod";
            }
            
            public static class Challenge
            {
                public static readonly string Notifications = "ChallengeNotifications";
            }

            /// <summary>
            /// CloudFunctions.Leaderboard does not read these URL parameters; it builds its URLs
            /// from fixed strings.
            /// </summary>
            public static class Leaderboard
            {
                public static readonly string Url = "LeaderboardURL";
                public static readonly string CountryUrl = "LeaderboardCountryURL";
                public static readonly string HighscoreUrl = "LeaderboardHighscoreURL";
                public static readonly string HighscoreSeconds = "LeaderboardHighscoreReportSeconds";
                public static readonly string IngameSeconds = "LeaderboardIngameSeconds";
                public static readonly string IngamePercentages = "LeaderboardIngamePercentages";
            }
            
            /// <summary>
            /// AdTimerService reads these in builds without ENV_DEV. MinimumLevel gates Continue,
            /// and Seconds is the countdown length used when nothing is stored yet and again after
            /// each Reset.
            /// </summary>
            public static class AdTimer
            {
                public static readonly string MinimumLevel = "AdTimerMinimumLevel";
                public static readonly string Seconds = "AdTimerSeconds";
            }
            
            public static class NewTileLevels
            {
                public static readonly string Green = "NewTileMinimumLevelGreen";
            }
            
            public static class NotificationPrompt
            {
                public static readonly string LevelMod = "NotificationPromptLevelMod";
                public static readonly string Reward = "NotificationPromptReward";
            }
            
            public static class IngameShop
            {
                public static readonly string UnlockLevel = "IngameShopUnlockLevel";
                public static readonly string TrashCount = "IngameShopTrashCount";
                public static readonly string TrashPrice = "IngameShopTrashPrice";
                public static readonly string MoveCount = "IngameShopMoveCount";
                public static readonly string MovePrice = "IngameShopMovePrice";
            }

            /// <summary>
            /// In builds without ENV_DEV, ApplicationModel uses these as the starting Moves and
            /// Trashes counts when no value is stored yet.
            /// </summary>
            public static class Ingame
            {
                public static readonly string StartingMoves = "IngameStartingMoves";
                public static readonly string StartingTrashes = "IngameStartingTrashes";
            }
        }

        public static class RealtimeDatabase
        {
            /// <summary>
            /// Root begins with a slash and so acts as a path. The other names have no slash and
            /// serve as child field names, and IAP groups purchase fields under an "iap" child.
            /// </summary>
            public static class Members
            {
                public static readonly string Root                  = "/Members";
                
                public static readonly string AdvertisingId          = "idfa";
                public static readonly string IntersititialAd        = "intersititial";
                public static readonly string RewardedAd            = "rewarded";
                public static readonly string Created               = "created";
                public static readonly string Updated               = "updated";
                public static readonly string Diamonds               = "diamonds";
                public static readonly string HighScore               = "highscore";
                public static readonly string TotalScore               = "totalscore";
                public static readonly string MaxLevel               = "maxlevel";
                public static readonly string GameCount               = "gamecount";
                public static readonly string Reinstalls               = "reinstalls";
                public static readonly string Day               = "day";
                public static readonly string FcmToken = "fcm";
                public static readonly string Name = "name";
                public static readonly string Country = "country";
                public static readonly string Photo = "photo";
                public static readonly string GeoIp = "geoip";
                public static readonly string Os = "os";
                public static readonly string NoAds = "noads";
                public static readonly string OneSignal = "onesignal";
                public static readonly string Facebook = "facebook";

                public static class IAP
                {
                    public static readonly string Root = "iap";
                    public static readonly string ProductId = "id";
                    public static readonly string Price = "price";
                    public static readonly string Currency = "currency";
                    public static readonly string TransactionId = "transaction";
                    public static readonly string Game = "game";
                    public static readonly string Day = "day";
                    public static readonly string Timestamp = "timestamp";
                }
            }
        }

        /// <summary>
        /// These methods only build URL strings and never send the request.
        /// </summary>
        public static class CloudFunctions
        {
            /// <summary>
            /// Signs the id. It hashes the id joined to a fixed suffix with MD5 and sends the hex
            /// digest as the c parameter next to the plain id, so the same id always yields the
            /// same URL.
            /// </summary>
            public static string Login(string id)
            {
                var md5 = MD5.Create();
                var bytes = md5.ComputeHash(Encoding.Default.GetBytes(id + "LOGIN_SALT_PLACEHOLDER"));
                var sb = new StringBuilder();
                // The "x2" format writes each byte as two lowercase hex digits padded with a zero,
                // so 0x0A becomes "0a". The 16 hash bytes therefore always make 32 characters.
                for (var i = 0; i < bytes.Length; i++)
                    sb.Append(bytes[i].ToString("x2"));
            
                return string.Format("http://login.example/login?id={0}&c={1}", 
                    id,
                    sb);
            }

            /// <summary>
            /// Only LeaderboardType.Country selects the country endpoint. The {1} slot is empty
            /// when country is null or empty, and the {2} slot is empty when development is false.
            /// For example, id "42", country "DE" and development true give
            /// ?id=42&amp;country=DE&amp;dev=1, while id "42" with the defaults gives ?id=42.
            /// </summary>
            public static string Leaderboard(LeaderboardType type, string id, string country = null, bool development = false)
            {
                string url = "http://leaderboard.example/api/Leaderboard?id={0}{1}{2}";
                if (type == LeaderboardType.Country)
                    url = "http://leaderboard.example/api/LeaderboardCountry?id={0}{1}{2}";
                
                return string.Format(url,
                    id,
                    !string.IsNullOrEmpty(country) ? "&country=" + country : string.Empty,
                    development ? "&dev=1" : string.Empty);
            }
        }
    }
}
