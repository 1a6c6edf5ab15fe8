/*
 * Tests IDailyBonusService directly: collecting day 1, the wait until the next day, the reward for
 * each day, and a stored day below one. Listeners on the collected and ready signals record the
 * day number that each dispatch carries.
 */
using System;
using System.Collections.Generic;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Services.Signals;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class DailyBonusTests : ProgramTest
    {
        [Fact]
        public void TheFirstDayIsReadyAndCollectingItWaitsForTomorrow()
        {
            Boot();
            var bonus = Get<IDailyBonusService>();
            var collected = new List<int>();
            var ready = new List<int>();
            Get<DailyBonusCollectedSignal>().AddListener(collected.Add);
            Get<DailyBonusReadySignal>().AddListener(ready.Add);
            Assert.True(bonus.IsCollectable);
            Assert.Equal(10, bonus.GetReward());

            Assert.True(bonus.Collect());

            Assert.Equal(new[] { 1 }, collected);
            Assert.Equal(2, bonus.Day);
            Assert.Equal(20, bonus.GetReward());
            Assert.False(bonus.IsCollectable);
            var left = bonus.SecondsLeft;
            // The wait runs to five seconds past the next midnight, with two seconds either way
            // for the time spent since collecting.
            Assert.InRange(left, (DateTime.Today.AddDays(1).AddSeconds(5) - DateTime.Now).TotalSeconds - 2,
                (DateTime.Today.AddDays(1).AddSeconds(5) - DateTime.Now).TotalSeconds + 2);
            Assert.False(bonus.Collect());
            Assert.Single(collected);

            // One second short of the wait, no ready signal has fired; three more seconds pass the
            // deadline and day 2 becomes ready.
            PlayerLoop.Frame(left - 1);
            Assert.Empty(ready);
            PlayerLoop.Frame(3);
            Assert.Equal(new[] { 2 }, ready);
        }

        /// <summary>
        /// Rewards climb by ten a day up to 50 on day 5, then 75 on day 6; day 8 checks the reward
        /// of 100 shared from the seventh day on.
        /// </summary>
        [Theory]
        [InlineData(1, 10)]
        [InlineData(2, 20)]
        [InlineData(3, 30)]
        [InlineData(4, 40)]
        [InlineData(5, 50)]
        [InlineData(6, 75)]
        [InlineData(8, 100)] // from the seventh day on
        public void EachDayHasItsReward(int day, int diamonds)
        {
            Boot();

            Assert.Equal(diamonds, Get<IDailyBonusService>().GetDayReward(day));
        }

        [Fact]
        public void AStoredDayBelowOneStartsOverFromNow()
        {
            Boot();
            // A stored day of 0 reads as day 1 but not collectable, so the count starts over with
            // a fresh wait instead of paying at once.
            Get<IPersistenceService>().SetInt("DailyBonusDay", 0);

            Assert.Equal(1, Get<IDailyBonusService>().Day);
            Assert.False(Get<IDailyBonusService>().IsCollectable);
        }
    }
}
