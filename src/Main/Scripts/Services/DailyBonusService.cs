/*
 * Runs a daily bonus streak. A day counter and the last collection time are kept in persistence,
 * and the bonus becomes collectable five seconds after the local midnight that follows the last
 * collection. After construction, a DOTween delayed call fires the ready signal when that moment
 * arrives, or fires it at once if the moment has passed. Collect advances the day, stamps the
 * time, reports the collected day and rearms the timer. GetDayReward looks up each day's amount in
 * Firebase Remote Config.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using System;
using DG.Tweening;
using Assets.Main.Scripts.Services.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.Main.Scripts.Models.Interfaces;
using Firebase.RemoteConfig;

namespace Assets.Main.Scripts.Services
{
    public class DailyBonusService : IDailyBonusService
    {
        [Inject]
        public IPersistenceService PersistenceService { get; set; }
        [Inject]
        public DailyBonusReadySignal DailyBonusReady { get; set; }
        [Inject]
        public DailyBonusCollectedSignal DailyBonusCollected { get; set; }
        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        public int Day
        {
            get
            {
                // A missing key reads as 1. A stored value below 1 is treated as 1 for this read
                // only, and it resets the last collection time to now, which restarts the wait for
                // the next bonus.
                int value = PersistenceService.GetInt("DailyBonusDay", 1);
                if (value < 1)
                {
                    value = 1;
                    LastCollectTimestamp = GetTimestamp();
                }
                return value;
            }
            private set
            {
                PersistenceService.SetInt("DailyBonusDay", value);
            }
        }
        public int LastCollectTimestamp
        {
            get
            {
                // With nothing stored, the default is one day before now, so the next collect time
                // already lies in the past and the bonus is ready at once. A stored -1 is replaced
                // by the current time and saved.
                int value = PersistenceService.GetInt("DailyBonusTimeStamp", GetTimestamp() - 86400);
                if (value == -1)
                {
                    value = GetTimestamp();
                    LastCollectTimestamp = value;
                }
                return value;
            }
            private set
            {
                PersistenceService.SetInt("DailyBonusTimeStamp", value);
            }
        }
        public int NextCollectTimestamp
        {
            get
            {
                DateTime createdDate = GetDateFromTimestamp(LastCollectTimestamp);
                // Drops the time of day and moves to 00:00:05 on the next day. Collecting at 23:59
                // gives a wait of about one minute, while collecting at 00:10 gives a wait of
                // almost 24 hours.
                createdDate = new DateTime(createdDate.Year, createdDate.Month, createdDate.Day, 0, 0, 5).AddDays(1);
                return GetTimestamp(createdDate);
            }
        }
        public int SecondsLeft
        {
            get
            {
                return NextCollectTimestamp - GetTimestamp();
            }
        }
        public bool IsCollectable
        {
            get
            {
                return SecondsLeft <= 0;
            }
        }

        private Tween _timer;

        #region StrangeIoC

        [PostConstruct]
        public void PostConstruct()
        {
            StartTimer();
        }

        [Deconstruct]
        public void Deconstruct()
        {
            KillTimer();
        }

        #endregion

        public bool Collect()
        {
            if (!IsCollectable)
            {
                return false;
            }
            // Day is read and written back through persistence, so a stored 3 becomes 4 and the
            // signal below reports 3, the day just collected.
            ++Day;
            LastCollectTimestamp = GetTimestamp();
            DailyBonusCollected.Dispatch(Day - 1);
            // Rearms the timer against the new collection time, so the next ready signal waits for
            // the following midnight.
            StartTimer();
            return true;
        }

        public int GetReward()
        {
            return GetDayReward(Day);
        }

        /// <summary>
        /// Days 2 to 6 have their own keys, and day 7 and every later day share the day-7 key. Any
        /// other value, including 1, 0 or a negative day, falls through to the day-1 key.
        /// </summary>
        public int GetDayReward(int day)
        {
            if (day == 2)
            {
                return FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.DailyBonus.Day2).IntValue();
            }
            else if (day == 3)
            {
                return FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.DailyBonus.Day3).IntValue();
            }
            else if (day == 4)
            {
                return FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.DailyBonus.Day4).IntValue();
            }
            else if (day == 5)
            {
                return FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.DailyBonus.Day5).IntValue();
            }
            else if (day == 6)
            {
                return FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.DailyBonus.Day6).IntValue();
            }
            else if (day >= 7)
            {
                return FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.DailyBonus.Day7).IntValue();
            }
            return FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.DailyBonus.Day1).IntValue();
        }

        private void StartTimer()
        {
            KillTimer();
            if (SecondsLeft >= 1)
            {
                // Waits one second past the collect time, so the dispatch comes just after it
                // rather than on it.
                _timer = DOVirtual.DelayedCall(SecondsLeft + 1, () =>
                {
                    DailyBonusReady.Dispatch(Day);
                });
            }
            else
            {
                DailyBonusReady.Dispatch(Day);
            }
        }

        private void KillTimer()
        {
            if (_timer == null) return;
            _timer.Kill();
        }

        private int GetTimestamp()
        {
            // Counts seconds since the Unix epoch on the local clock, not UTC.
            // GetDateFromTimestamp reverses it the same way, so the round trip in
            // NextCollectTimestamp stays in local time.
            return (int)(DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0))).TotalSeconds;
        }

        private int GetTimestamp(DateTime date)
        {
            return (int)(date.Subtract(new DateTime(1970, 1, 1, 0, 0, 0))).TotalSeconds;
        }

        private DateTime GetDateFromTimestamp(int timestamp)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(timestamp);
        }
    }
}
