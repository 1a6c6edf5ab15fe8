/*
 * Registers in-app default values for the remote-config keys as one dictionary passed to
 * FirebaseRemoteConfig.SetDefaults, grouped by topic. Each value keeps its C# type: int, bool, or
 * string, where the strings hold lists, a format pattern or formulas. The two scoring formulas use
 * only the grammar that ExpressionParser evaluates. The level-score table is generated by
 * LevelScoreRanges rather than typed out.
 */
using System.Collections.Generic;
using System.Text;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Firebase.RemoteConfig;
using static Assets.Main.Scripts.FirebaseConstants;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// Sets the remote-config defaults: every key reads these values until a fetch brings others.
    /// They are the app's settings, kept in this one place.
    /// </summary>
    internal class InitFirebaseRemoteConfigCommand : Command
    {
        /// <summary>
        /// The command takes no Retain, so it completes as soon as SetDefaults returns.
        /// </summary>
        public override void Execute()
        {
            // In the formulas below, ^ binds tighter than *, so 2 ^ (destroyed - 4) * notBooster
            // is (2^(destroyed - 4)) * notBooster. With destroyed = 6 and notBooster = 1 the bonus
            // is max(1, 4) = 4; with destroyed = 3 it is max(1, 0.5) = 1. In the main formula,
            // level 3, matched 6 and notBooster 1, with every other name 0, give (3 * 6) * max(1,
            // 2 * 2) = 72.
            FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>
            {
                // Starting stock and the in-game shop's diamond packs.
                {RemoteConfig.Ingame.StartingTrashes, 5},
                {RemoteConfig.Ingame.StartingMoves, 5},
                {RemoteConfig.IngameShop.UnlockLevel, 10},
                {RemoteConfig.IngameShop.TrashCount, 5},
                {RemoteConfig.IngameShop.TrashPrice, 250},
                {RemoteConfig.IngameShop.MoveCount, 5},
                {RemoteConfig.IngameShop.MovePrice, 250},

                // Boosters: price + increment per use from MinimumLevel; TurnUseCount uses a turn.
                {RemoteConfig.Booster.UnlockLevel, 5},
                {RemoteConfig.Booster.MinimumLevel, 10},
                {RemoteConfig.Booster.TurnUseCount, 1},
                {RemoteConfig.Booster.JokerPrice, 100},
                {RemoteConfig.Booster.JokerIncrement, 20},
                {RemoteConfig.Booster.HorizontalBombPrice, 150},
                {RemoteConfig.Booster.HorizontalBombIncrement, 30},
                {RemoteConfig.Booster.VerticalBombPrice, 150},
                {RemoteConfig.Booster.VerticalBombIncrement, 30},
                {RemoteConfig.Booster.TntPrice, 300},
                {RemoteConfig.Booster.TntIncrement, 50},

                // Diamond rewards.
                {RemoteConfig.DailyBonus.Day1, 10},
                {RemoteConfig.DailyBonus.Day2, 20},
                {RemoteConfig.DailyBonus.Day3, 30},
                {RemoteConfig.DailyBonus.Day4, 40},
                {RemoteConfig.DailyBonus.Day5, 50},
                {RemoteConfig.DailyBonus.Day6, 75},
                {RemoteConfig.DailyBonus.Day7, 100},
                {RemoteConfig.Facebook.LoginReward, 50},
                {RemoteConfig.NotificationPrompt.Reward, 20},
                {RemoteConfig.NotificationPrompt.LevelMod, 5},
                {RemoteConfig.Matches.Reward5, 2},
                {RemoteConfig.Matches.Reward6, 4},
                {RemoteConfig.Matches.Reward7, 6},
                {RemoteConfig.Matches.Reward8, 8},
                {RemoteConfig.Matches.Reward9, 10},
                {RemoteConfig.LuckyNumber.Multiplier, 5},
                {RemoteConfig.LuckyNumber.RewardMin, 5},
                {RemoteConfig.LuckyNumber.RewardMax, 100},
                {RemoteConfig.Badges.MinimumLevel, 5},
                {RemoteConfig.Badges.Multiplier, 2},
                {RemoteConfig.Badges.MultiplierIncrementLevel, 10},
                {RemoteConfig.Badges.MultiplierIncrement, 1},
                {RemoteConfig.Badges.InterstitialLevels, "10,20,30,40,50"},

                // Rewarded video: wait Interval + n * IntervalIncrement seconds, reward
                // Diamonds + n * DiamondsIncrement, n = min(videos watched, MaxIteration).
                {RemoteConfig.RewardedVideo.Interval, 60},
                {RemoteConfig.RewardedVideo.IntervalIncrement, 30},
                {RemoteConfig.RewardedVideo.MaxIteration, 5},
                {RemoteConfig.RewardedVideo.Diamonds, 10},
                {RemoteConfig.RewardedVideo.DiamondsIncrement, 2},
                {RemoteConfig.RewardedVideo.InterstitialCount, 0},
                {RemoteConfig.RewardedVideo.GameOverInterstitialCount, 3},
                {RemoteConfig.AdTimer.Seconds, 600},
                {RemoteConfig.AdTimer.MinimumLevel, 20},

                // Levels: what appears when.
                {RemoteConfig.Checkpoint.Minimum, 5},
                {RemoteConfig.Checkpoint.Mod, 5},
                {RemoteConfig.NewTileLevels.Green, 20},
                {RemoteConfig.Ice.Minimum, 10},
                {RemoteConfig.Ice.Prefix + "1000", 10},
                {RemoteConfig.Concrete.Minimum, 30},
                {RemoteConfig.Concrete.Prefix + "1000", 5},
                {RemoteConfig.Popups.Turns, "2:3,4:4,6:5,8:6,10:7,12:8,14:9"},
                {RemoteConfig.Hints.ShowOnlyBest, false},
                {RemoteConfig.Hints.ShowOnlyBestMinimum, 3},

                // Scoring.
                {RemoteConfig.Scoring.LevelScoreRanges, LevelScoreRanges(100)},
                {RemoteConfig.Scoring.CalculationExpression, "((level * matched) * max(1, ((matched - 4) * 2) * notBooster)) + (unfreezed * 25) + (newTiles * 30 * notBooster) + ( level * luckyPlaced * 10) + (min(100, luckyUsedLevel) * 25 * notBooster)"},
                {RemoteConfig.Scoring.BonusOnlyCalculationExpression, "max(1, (2 ^ (destroyed - 4) * notBooster))"},
                {RemoteConfig.Scoring.BonusShowString, "x{0}"},

                // Leaderboards and challenges.
                {RemoteConfig.Leaderboard.HighscoreUrl, "http://leaderboard.example/api/Highscore"},
                {RemoteConfig.Leaderboard.HighscoreSeconds, 60},
                {RemoteConfig.Leaderboard.IngameSeconds, 300},
                {RemoteConfig.Challenge.Notifications, true},
            });
        }

        /// <summary>
        /// "1:0,2:50,3:150,...": level n starts at 25 * n * (n - 1) points.
        /// </summary>
        private static string LevelScoreRanges(int levels)
        {
            // One builder collects all the pairs instead of concatenating a new string for each
            // level.
            var sb = new StringBuilder();
            // n runs from 1 to levels inclusive, so LevelScoreRanges(100) yields 100 pairs, the
            // last being 100:247500.
            for (var n = 1; n <= levels; n++)
            {
                // The separator goes before every pair but the first, so the string has no leading
                // or trailing comma.
                if (n > 1) sb.Append(',');
                // For n = 4 this appends "4:300" (25 * 4 * 3). Each start is 50 * (n - 1) above
                // the previous one: 300 - 150 = 150.
                sb.Append(n).Append(':').Append(25 * n * (n - 1));
            }

            return sb.ToString();
        }
    }
}
