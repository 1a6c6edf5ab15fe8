/*
 * Tests the rewarded video timer by writing a count and a last watch time, then relaunching so
 * that the timer service starts from them. The cases check the reward and wait for each count, the
 * cap, the ready signal on a first launch, one payment per collect, and a stored time that
 * survives a change of culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Services.Signals;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    // Defaults: wait 60 + 30 * n seconds for 10 + 2 * n diamonds, n = min(videos counted, 5).
    public class RewardedVideoTimerTests : ProgramTest
    {
        // Launches the app again on what the last one stored: the count, and a last watch an hour ago.
        private IRewardedVideoTimerService LaunchAfter(int count)
        {
            Boot();
            Get<IPersistenceService>().SetInt("RewardedVideoCount", count);
            // The last watch time is written in the current culture's format.
            Get<IPersistenceService>().SetString("RewardedVideoLastWatch", DateTime.Now.AddHours(-1).ToString(CultureInfo.CurrentCulture));
            // The timer service is read after Relaunch, so it starts from the values just written.
            Relaunch();
            return Get<IRewardedVideoTimerService>();
        }

        /// <summary>
        /// With a stored 3, n = 3 gives 10 + 6 = 16 diamonds and a 60 + 90 = 150-second wait, and
        /// an hour has passed, so it is collectable. A stored 9 is capped at 5, giving 20 and 210.
        /// A stored 0 becomes 1, giving 12 and 90, but the wait starts from now, so it is not yet
        /// collectable.
        /// </summary>
        [Theory]
        [InlineData(3, 3, 16, 150, true)]
        [InlineData(9, 9, 20, 210, true)] // past the cap of 5
        [InlineData(0, 1, 12, 90, false)] // a count below 1 starts over, waiting from now
        public void TheCountSetsTheRewardAndTheWait(int stored, int count, int reward, int wait, bool collectable)
        {
            var timer = LaunchAfter(stored);

            Assert.Equal(count, timer.Count);
            Assert.Equal(reward, timer.GetReward());
            // Precision 0 compares the two wait lengths rounded to whole seconds.
            Assert.Equal(wait, (timer.NextCollectTime - timer.LastCollectTime).TotalSeconds, 0);
            Assert.Equal(collectable, timer.IsCollectable);
        }

        [Fact]
        public void AFirstLaunchWaitsAFullIntervalForTheReadySignal()
        {
            Boot();
            var timer = Get<IRewardedVideoTimerService>();
            var ready = 0;
            Get<RewardedVideoReadySignal>().AddListener(() => ready++);

            Assert.Equal(1, timer.Count);
            Assert.False(timer.Collect());
            // A first launch has a count of 1, so it waits 90 seconds from boot. The time spent
            // booting leaves between 85 and 90 seconds.
            Assert.InRange(timer.TimeLeft.TotalSeconds, 85, 90);

            // Advancing by 80 leaves the wait unfinished, and the next 10 pass it, so the ready
            // signal fires exactly once.
            PlayerLoop.Frame(80);
            Assert.Equal(0, ready);
            PlayerLoop.Frame(10);
            Assert.Equal(1, ready);
        }

        [Fact]
        public void CollectingPaysTheCurrentTierAndWaitsLongerForTheNext()
        {
            var timer = LaunchAfter(1);
            var paid = new List<int>();
            Get<RewardedVideoCollectedSignal>().AddListener(paid.Add);

            // With count 1, Collect pays 12. The count then becomes 2, with a reward of 14 and a
            // 120-second wait, and a second Collect right away pays nothing.
            Assert.True(timer.Collect());

            Assert.Equal(new[] { 12 }, paid);
            Assert.Equal(2, timer.Count);
            Assert.Equal(14, timer.GetReward());
            Assert.InRange(timer.TimeLeft.TotalSeconds, 118, 120);
            Assert.False(timer.Collect());
            Assert.Single(paid);
        }

        [Fact]
        public void TheCooldownHoldsAcrossAChangeOfTheDevicesLanguage()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                var timer = LaunchAfter(1);
                // The watch time is collected while th-TH is current, whose default calendar is
                // the Thai Buddhist one. After relaunching under en-GB, it must still read back as
                // about two minutes left.
                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                Assert.True(timer.Collect());

                CultureInfo.CurrentCulture = new CultureInfo("en-GB");
                Relaunch();

                Assert.InRange(Get<IRewardedVideoTimerService>().TimeLeft.TotalSeconds, 118, 120);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                culture.ClearCachedData();
            }
        }
    }
}
