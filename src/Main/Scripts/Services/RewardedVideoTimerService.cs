/*
 * Keeps a cooldown between rewarded-video collections and sizes both the wait and the diamond
 * reward from a persisted collect count and remote-config values. PostConstruct reads the stored
 * last collect time, computes the next collect time and arms a DOTween delayed call that
 * dispatches RewardedVideoReady when the wait ends. Collect raises the count, stores the current
 * time, recomputes the deadline, rearms the timer and dispatches RewardedVideoCollected with the
 * reward. The count is cached in _count after its first read, and ReadLastCollectTime refreshes
 * _lastCollectTime and _nextCollectTime together. GetAdType picks a ready ad kind, falling back
 * from the preferred one to Rewarded, then Interstitial.
 */
namespace Assets.Main.Scripts.Services
{
    using System;
    using System.Globalization;
    using Assets.Core.AdService.Enums;
    using Assets.Core.AdService.Interfaces;
    using Assets.Core.PersistenceService.Services.Interfaces;
    using Assets.Main.Scripts.Models.Interfaces;
    using Assets.Main.Scripts.Services.Interfaces;
    using Assets.Main.Scripts.Services.Signals;
    using Assets.StrangeIoC.scripts.strange.extensions.injector;

    using DG.Tweening;

    using UnityEngine;

    public class RewardedVideoTimerService : IRewardedVideoTimerService
    {
        private const string PersistenceKeyRewardedVideoCount    = "RewardedVideoCount";
        private const string PersistenceKeyRewardedVideoLastWatch = "RewardedVideoLastWatch";

        [Inject]
        public IPersistenceService PersistenceService { get; set; }

        [Inject]
        public RewardedVideoReadySignal RewardedVideoReady { get; set; }

        [Inject]
        public RewardedVideoCollectedSignal RewardedVideoCollected { get; set; }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public IAdService AdService { get; set; }

        [Inject]
        public IFirebaseService FirebaseService { get; set; }

        /// <summary>
        /// Cached collect count: null until Count first reads it from persistence, then kept in
        /// step with what Collect writes.
        /// </summary>
        private int?      _count;
        private DateTime? _lastCollectTime;
        /// <summary>
        /// Set only by ReadLastCollectTime; TimeLeft, IsCollectable and StartTimer all depend on it
        /// having run first.
        /// </summary>
        private DateTime  _nextCollectTime;

        /// <summary>
        /// The pending delayed call that dispatches RewardedVideoReady; StartTimer kills and
        /// replaces it on each call.
        /// </summary>
        private Tween _timer;

        public int Count
        {
            get
            {
                if (_count.HasValue)
                    return _count.Value;

                // Defaults to 1 when nothing is stored, so a first run starts at iteration 1.
                var count = this.PersistenceService.GetInt(PersistenceKeyRewardedVideoCount, 1);

                // A stored value below 1 resets the count to 1, drops the last watch time and
                // recomputes the deadline from now; the nested ReadLastCollectTime reads Count
                // again and finds the rewritten 1.
                if (count < 1)
                {
                    this.PersistenceService.SetInt(PersistenceKeyRewardedVideoCount, 1);
                    this.PersistenceService.DeleteKey(PersistenceKeyRewardedVideoLastWatch);

                    count = 1;

                    this.ReadLastCollectTime();
                }

                _count = count;

                return count;
            }
        }

        public DateTime LastCollectTime
        {
            get
            {
                // Parses and recomputes only when no time is cached; Collect clears the cache
                // before rereading.
                return _lastCollectTime ?? this.ReadLastCollectTime();
            }
        }

        public DateTime NextCollectTime
        {
            get
            {
                return _nextCollectTime;
            }
        }

        public TimeSpan TimeLeft
        {
            get
            {
                // Uses local wall-clock time, so changing the device clock shifts the remaining
                // wait.
                return this.NextCollectTime - DateTime.Now;
            }
        }

        public bool IsCollectable
        {
            get
            {
                // Zero or negative means the deadline has passed; the DOTween timer is not
                // consulted here.
                return this.TimeLeft.TotalSeconds <= 0;
            }
        }

        public bool IsReady
        {
            get
            {
                // GetAdType may request an ad load as a side effect, so reading this property can
                // start a load.
                return this.GetAdType() != AdType.None && this.IsCollectable;
            }
        }

        [PostConstruct]
        public void PostConstruct()
        {
            // Order matters: ReadLastCollectTime sets _nextCollectTime, which StartTimer reads
            // through TimeLeft.
            this.ReadLastCollectTime();
            this.StartTimer();
        }

        [Deconstruct]
        public void Deconstruct()
        {
            // Stops the pending delayed call so it cannot dispatch RewardedVideoReady after the
            // service is torn down.
            this.KillTimer();
        }

        public bool Collect()
        {
            if (!this.IsCollectable)
                return false;

            // The reward is computed before the count rises. Example: count 1, Diamonds 10,
            // DiamondsIncrement 5, MaxIteration 3 gives 10 + 1 * 5 = 15.
            var reward   = this.GetReward();
            var newCount = this.Count + 1;

            _count = newCount;
            this.PersistenceService.SetInt(PersistenceKeyRewardedVideoCount, (int) _count);
            // Stored and read back in the invariant culture, so a change of the device's culture
            // between the two leaves it readable; a value that cannot be read resets the cooldown to
            // now.
            this.PersistenceService.SetString(PersistenceKeyRewardedVideoLastWatch, DateTime.Now.ToString(CultureInfo.InvariantCulture));

            // Clearing the cache makes the stored time be parsed again, so the new deadline uses
            // the new count.
            _lastCollectTime = null;
            this.ReadLastCollectTime();
            // ReadLastCollectTime has already armed the timer; this kills it and arms it again
            // from the same deadline.
            this.StartTimer();

            // Dispatched last, so listeners see the updated count, deadline and timer.
            this.RewardedVideoCollected.Dispatch(reward);

            return true;
        }

        public AdType GetAdType()
        {
            // If the preferred kind is not ready, a load is requested only when online and no
            // reload is in progress, and the method then falls back to Rewarded, then
            // Interstitial, then None.
            var adType = this.FirebaseService.CalculateRewardedVideoAdType();

            if (this.AdService.IsReady(adType))
                return adType;

            // The load is not awaited; this same call still goes on to the fallbacks.
            if (this.ApplicationModel.HasInternet && !this.ApplicationModel.AdReloading)
                this.AdService.Load(adType, false);

            if (this.AdService.IsReady(AdType.Rewarded))
                return AdType.Rewarded;

            if (this.AdService.IsReady(AdType.Interstitial))
                return AdType.Interstitial;

            return AdType.None;
        }

        public int GetReward()
        {
            // The count is capped at the remote MaxIteration, so the reward stops growing after
            // that many collects.
            var iteration = Mathf.Min(this.Count, FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.MaxIteration)));

            var diamonds          = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.Diamonds));
            var diamondsIncrement = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.DiamondsIncrement));

            return diamonds + iteration * diamondsIncrement;
        }

        private DateTime ReadLastCollectTime()
        {
            // When nothing is stored the default is now, which gives a full interval from this
            // moment.
            var lastWatch = this.PersistenceService.GetString(PersistenceKeyRewardedVideoLastWatch, DateTime.Now.ToString(CultureInfo.InvariantCulture));

            try
            {
                // Parse errors are swallowed and handled like a missing time below.
                _lastCollectTime = Convert.ToDateTime(lastWatch, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                _lastCollectTime = null;
            }

            // An unparseable or MinValue time resets the wait to now and removes the key, which
            // the HasKey check below then writes again.
            if (_lastCollectTime == null || _lastCollectTime == DateTime.MinValue)
            {
                _lastCollectTime = DateTime.Now;
                this.PersistenceService.DeleteKey(PersistenceKeyRewardedVideoLastWatch);
            }

            var iteration = Mathf.Min(this.Count, FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.MaxIteration)));

            var interval          = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.Interval));
            var intervalIncrement = FirebaseRemoteConfigHelper.IntValue(Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.IntervalIncrement));

            // Example: Interval 60, IntervalIncrement 30, count 2, MaxIteration 5 gives 60 + 2 *
            // 30 = 120 seconds after the last collect.
            _nextCollectTime = _lastCollectTime.Value.AddSeconds(interval + iteration * intervalIncrement);

            // On a first run nothing is stored yet, so now is saved and later launches count from
            // this first read.
            if (!this.PersistenceService.HasKey(PersistenceKeyRewardedVideoLastWatch))
                this.PersistenceService.SetString(PersistenceKeyRewardedVideoLastWatch, DateTime.Now.ToString(CultureInfo.InvariantCulture));

            // Each read rearms the timer, so reads through Count or LastCollectTime restart it as
            // well.
            this.StartTimer();

            return _lastCollectTime.Value;
        }

        private void StartTimer()
        {
            this.KillTimer();

            // With under one second left, the ready signal is dispatched at once instead of
            // scheduled, so each call yields a ready dispatch either now or when the delay ends.
            if (this.TimeLeft.TotalSeconds >= 1)
            {
                // The callback holds this service; KillTimer in Deconstruct keeps it from firing
                // after teardown.
                _timer = DOVirtual.DelayedCall((float) this.TimeLeft.TotalSeconds, () =>
                {
                    this.RewardedVideoReady.Dispatch();
                });
            }
            else
            {
                this.RewardedVideoReady.Dispatch();
            }
        }

        private void KillTimer()
        {
            // Before the first StartTimer has armed a call there is nothing to stop.
            if (_timer == null)
                return;

            _timer.Kill();
        }
    }
}
