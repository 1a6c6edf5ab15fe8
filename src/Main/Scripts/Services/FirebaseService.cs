/*
 * Keeps the player's progress in step with a per-user node in the Firebase Realtime Database, and
 * tracks the ad counters used to choose between interstitial and rewarded ads. Local changes
 * arrive as StrangeIoC signals and mostly schedule a single upload five seconds later, while
 * diamond changes upload at once. Assigning UserDatabase starts the cycle: the node is read and
 * merged into the models, or seeded from local data when it is empty. Each upload is followed by a
 * read-back and a live change listener that merges later server edits. Merges mostly keep the
 * higher of the local and server values, and a looping timer dispatches a Remote Config fetch
 * signal every 300 seconds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Facebook.Unity;
using Firebase.Auth;
using Firebase.Database;
using DG.Tweening;
using Firebase.RemoteConfig;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.Main.Scripts.Services.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.Core.GeoIpService.Services.Interfaces;
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Core.AdService.Interfaces;
using Assets.Core.AdService.Enums;
using Assets.Core.OneSignalService;
using Assets.Core.GeoIpService;
using Assets.Core.GeoIPService.Services.VOs;
using Assets.Core.OneSignalService.Services.VOs;

namespace Assets.Main.Scripts.Services
{
    public class FirebaseService : IFirebaseService
    {
        #region Inject

        [Inject]
        public IPersistenceService PersistenceService { get; set; }
        [Inject]
        public IApplicationModel ApplicationModel { get; set; }
        [Inject]
        public DiamondsChangedSignal DiamondsChanged { get; set; }
        [Inject]
        public NoAdsStatusChangedSignal NoAdsStatusChanged { get; set; }
        [Inject]
        public TotalScoreChangedSignal TotalScoreChanged { get; set; }
        [Inject]
        public HighScoreChangedSignal HighScoreChanged { get; set; }
        [Inject]
        public MaxLevelChangedSignal MaxLevelChanged { get; set; }
        [Inject]
        public AdvertisingIdChangedSignal AdvertisingIdChanged { get; set; }
        [Inject]
        public IUserDetailsModel UserDetailsModel { get; set; }
        [Inject]
        public ILeaderboardService LeaderboardService { get; set; }
        [Inject]
        public IGeoIpService GeoIpService { get; set; }
        [Inject]
        public GeoIpReadySignal GeoIpReady { get; set; }
        [Inject]
        public FirebaseUserDataUpdatedSignal FirebaseUserDataUpdated { get; set; }
        [Inject]
        public IOneSignalService OneSignalService { get; set; }
        [Inject]
        public IAdService AdService { get; set; }
        [Inject]
        public FacebookLoginResultSignal FacebookLoginResult { get; set; }
        [Inject]
        public OneSignalIdsAvailableSignal OneSignalIdsAvailable { get; set; }
        [Inject]
        public FetchFirebaseRemoteConfigSignal FetchFirebaseRemoteConfig { get; set; }

        #endregion

        #region Properties

        public string Token
        {
            get
            {
                return PersistenceService.GetString("FirebaseToken", string.Empty);
            }

            set
            {
                // Empty and unchanged values are ignored, so this setter never clears a stored
                // token.
                if (Token == value || string.IsNullOrEmpty(value))
                {
                    return;
                }
                PersistenceService.SetString("FirebaseToken", value);
            }
        }

        public int ShownInterstitialCount
        {
            get
            {
                return PersistenceService.GetInt("WatchedInterstitialAds", 0);
            }

            set
            {
                PersistenceService.SetInt("WatchedInterstitialAds", value);
                // Persists the count and schedules the debounced cloud write rather than writing
                // at once.
                OnLocalDataUpdated(0);
            }
        }

        public int ShownRewardedAdCount
        {
            get
            {
                return PersistenceService.GetInt("WatchedRewardedAds", 0);
            }

            set
            {
                PersistenceService.SetInt("WatchedRewardedAds", value);
                OnLocalDataUpdated(0);
            }
        }

        public int GameOverInterstitialCount
        {
            get
            {
                return Mathf.RoundToInt(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.GameOverInterstitialCount).IntValue());
            }
        }

        public int CurrentGameOverInterstitialCount
        {
            get
            {
                return PersistenceService.GetInt("CurrentGameOverInterstitialCount", 0);
            }

            set
            {
                int newValue = value;
                // Values above the Remote Config limit wrap to 0. With a limit of 3 the stored
                // count runs 1, 2, 3, and then 4 becomes 0.
                if (newValue > FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.GameOverInterstitialCount).IntValue())
                {
                    newValue = 0;
                }
                PersistenceService.SetInt("CurrentGameOverInterstitialCount", newValue);
            }
        }

        public int InterstitialCount
        {
            get
            {
                return Mathf.RoundToInt(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.InterstitialCount).IntValue());
            }
        }

        public int CurrentInterstitialCount
        {
            get
            {
                return PersistenceService.GetInt("CurrentInterstitialCount", 0);
            }

            set
            {
                int newValue = value;
                // Uses the same wrap as the game-over counter, against the InterstitialCount
                // limit.
                if (newValue > FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.RewardedVideo.InterstitialCount).IntValue())
                {
                    newValue = 0;
                }
                PersistenceService.SetInt("CurrentInterstitialCount", newValue);
            }
        }

        public FirebaseUser User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        public DatabaseReference DatabaseRoot { get; set; }

        /// <summary>
        /// Firebase: Realtime Database User.
        /// </summary>
        public DatabaseReference UserDatabase
        {
            get
            {
                return _userDatabase;
            }
            // Replacing the reference detaches the change listener from the old node and forgets
            // the created time, then reads the new node once. A node with children gets the
            // listener and a migrating merge, while an empty or failed read uploads the local data
            // instead. The leaderboard request runs straight away, without waiting for that read.
            set
            {
                if (_userDatabase != null)
                {
                    _userDatabase.ValueChanged -= OnValueChanged;
                }
                // Resetting to 0 makes the next write include a created time, unless a read from
                // the new node supplies one first.
                _dateCreated = 0;
                _userDatabase = value;
                _userDatabase.GetValueAsync().ContinueWith(task =>
                {
                    if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled && task.Result != null && task.Result.Exists && task.Result.ChildrenCount > 0)
                    {
                        _userDatabase.ValueChanged += OnValueChanged;
                        ReadUserData(true);
                    }
                    else
                    {
                        WriteUserData();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
                LeaderboardService.GetFacebook();
            }
        }

        #endregion
        #region StrangeIoC

        private Tween _delayedWriteTween;
        private FirebaseUser _user;
        private DatabaseReference _userDatabase;
        /// <summary>
        /// Holds the created time read from the server node. A value of 0 means none has been read
        /// since UserDatabase was set, and WriteUserData then sends one.
        /// </summary>
        private int _dateCreated;
        private Tween _remoteConfigFetchTimer;

        [PostConstruct]
        public void PostConstruct()
        {
            DiamondsChanged.AddListener(OnDiamondsChanged);
            TotalScoreChanged.AddListener(OnLocalDataUpdated);
            HighScoreChanged.AddListener(OnLocalDataUpdated);
            MaxLevelChanged.AddListener(OnLocalDataUpdated);
            AdvertisingIdChanged.AddListener(OnAdvertisingIdChanged);
            NoAdsStatusChanged.AddListener(OnNoAdsStatusChanged);
            FacebookLoginResult.AddListener(OnFacebookLoginResult);
            OneSignalIdsAvailable.AddListener(OnOneSignalIdsAvailable);
            if (!string.IsNullOrEmpty(ApplicationModel.AdvertisingId))
            {
                // Covers an advertising id that was already set before the listener above was
                // attached.
                OnAdvertisingIdChanged(ApplicationModel.AdvertisingId);
            }
            GeoIpReady.AddListener(OnGeoIpReady);
            // A 300-second delayed call, looped without end, dispatches the fetch signal every 300
            // seconds, the first time after the initial delay, until Deconstruct kills it.
            _remoteConfigFetchTimer = DOVirtual.DelayedCall(300, () => { FetchFirebaseRemoteConfig.Dispatch(); }).SetLoops(-1);
        }

        [Deconstruct]
        public void Deconstruct()
        {
            DiamondsChanged.RemoveListener(OnDiamondsChanged);
            TotalScoreChanged.RemoveListener(OnLocalDataUpdated);
            HighScoreChanged.RemoveListener(OnLocalDataUpdated);
            MaxLevelChanged.RemoveListener(OnLocalDataUpdated);
            AdvertisingIdChanged.RemoveListener(OnAdvertisingIdChanged);
            NoAdsStatusChanged.RemoveListener(OnNoAdsStatusChanged);
            FacebookLoginResult.RemoveListener(OnFacebookLoginResult);
            OneSignalIdsAvailable.RemoveListener(OnOneSignalIdsAvailable);
            GeoIpReady.RemoveListener(OnGeoIpReady);
            // Stops the endless fetch loop, which would otherwise keep dispatching after the
            // service is torn down.
            if (_remoteConfigFetchTimer != null)
            {
                _remoteConfigFetchTimer.Kill();
                _remoteConfigFetchTimer = null;
            }
        }

        #endregion

        public AdType CalculateGameOverAdType()
        {
            ++CurrentGameOverInterstitialCount;
            // The counter is bumped before the comparison. With a limit of 3 the calls give
            // Interstitial, Interstitial, Rewarded, and then the wrap to 0 restarts the cycle with
            // Interstitial, so the third call in each cycle of four is Rewarded. A limit of 0
            // makes every call Rewarded.
            return CurrentGameOverInterstitialCount >= GameOverInterstitialCount ? AdType.Rewarded : AdType.Interstitial;
        }

        public AdType CalculateRewardedVideoAdType()
        {
            ++CurrentInterstitialCount;
            // Uses the same counting scheme against the InterstitialCount limit.
            return CurrentInterstitialCount >= InterstitialCount ? AdType.Rewarded : AdType.Interstitial;
        }

        public void ReadUserData()
        {
            ReadUserData(false);
        }

        /// <summary>
        /// Fetches the node once and merges it, passing migrate through to the merge, where it lets
        /// a non-empty local name stand. A missing node or a failed read triggers an upload of the
        /// local data.
        /// </summary>
        public void ReadUserData(bool migrate)
        {
            if (UserDatabase == null)
            {
                return;
            }

            UserDatabase.GetValueAsync().ContinueWith(task =>
            {
                // A faulted read passes null, which the merge ignores.
                UpdateValuesFromFirebaseSnapshot(task.IsFaulted ? null : task.Result, migrate);
                if (!task.IsCompleted || task.IsFaulted || task.Result == null || !task.Result.Exists)
                {
                    WriteUserData();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void WriteUserData()
        {
            // Any pending debounced write is cancelled and cleared, so this call supersedes it and
            // the next local change can schedule a fresh one.
            if (_delayedWriteTween != null)
            {
                _delayedWriteTween.Kill();
                _delayedWriteTween = null;
            }
            if (UserDatabase == null)
            {
                Debug.LogError("UserDatabase: null");
                return;
            }
            // The upload time is in UTC seconds since the Unix epoch, and it also serves as the
            // created time for a new node.
            int timestamp = (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
            Dictionary<string, object> childUpdates = new Dictionary<string, object>
            {
                { FirebaseConstants.RealtimeDatabase.Members.Name, UserDetailsModel.Name },
                { FirebaseConstants.RealtimeDatabase.Members.Photo, UserDetailsModel.Photo },
                { FirebaseConstants.RealtimeDatabase.Members.Diamonds, ApplicationModel.Diamonds },
                { FirebaseConstants.RealtimeDatabase.Members.HighScore, ApplicationModel.HighScore },
                { FirebaseConstants.RealtimeDatabase.Members.TotalScore, ApplicationModel.TotalScore },
                { FirebaseConstants.RealtimeDatabase.Members.MaxLevel, ApplicationModel.MaxLevel },
                { FirebaseConstants.RealtimeDatabase.Members.IntersititialAd, ShownInterstitialCount },
                { FirebaseConstants.RealtimeDatabase.Members.RewardedAd, ShownRewardedAdCount },
                { FirebaseConstants.RealtimeDatabase.Members.GameCount, ApplicationModel.GameCount },
                { FirebaseConstants.RealtimeDatabase.Members.Reinstalls, ApplicationModel.Reinstalls },
                { FirebaseConstants.RealtimeDatabase.Members.Day, ApplicationModel.Day },
                { FirebaseConstants.RealtimeDatabase.Members.Country, GeoIpService.Info != null ? GeoIpService.Info.CountryCode : string.Empty },
                { FirebaseConstants.RealtimeDatabase.Members.NoAds, ApplicationModel.NoAds },
                { FirebaseConstants.RealtimeDatabase.Members.Os, "Android" },
                { FirebaseConstants.RealtimeDatabase.Members.Updated, timestamp },
            };
            // Optional fields are added only when known, so UpdateChildrenAsync leaves any
            // existing server value for them untouched. Removing before adding keeps Add from
            // throwing on a key that is already present.
            if (!string.IsNullOrEmpty(OneSignalService.PlayerId))
            {
                childUpdates.Remove(FirebaseConstants.RealtimeDatabase.Members.OneSignal);
                childUpdates.Add(FirebaseConstants.RealtimeDatabase.Members.OneSignal, OneSignalService.PlayerId);
            }
            if (FB.IsLoggedIn && AccessToken.CurrentAccessToken != null && !string.IsNullOrEmpty(AccessToken.CurrentAccessToken.UserId))
            {
                childUpdates.Remove(FirebaseConstants.RealtimeDatabase.Members.Facebook);
                childUpdates.Add(FirebaseConstants.RealtimeDatabase.Members.Facebook, AccessToken.CurrentAccessToken.UserId);
            }
            // The created time is sent only while no created value has been read from the server,
            // so an existing node keeps its own.
            if (_dateCreated == 0)
            {
                childUpdates.Remove(FirebaseConstants.RealtimeDatabase.Members.Created);
                childUpdates.Add(FirebaseConstants.RealtimeDatabase.Members.Created, timestamp);
            }
            if (!string.IsNullOrEmpty(ApplicationModel.AdvertisingId))
            {
                childUpdates.Remove(FirebaseConstants.RealtimeDatabase.Members.AdvertisingId);
                childUpdates.Add(FirebaseConstants.RealtimeDatabase.Members.AdvertisingId, ApplicationModel.AdvertisingId);
            }
            // The listener stays off while the update is in flight. Afterwards the node is read
            // back with migrate set and the listener is reattached, and removing before adding
            // keeps it to one subscription.
            _userDatabase.ValueChanged -= OnValueChanged;
            UserDatabase.UpdateChildrenAsync(childUpdates).ContinueWith(task =>
            {
                ReadUserData(true);
                if (UserDatabase != null)
                {
                    _userDatabase.ValueChanged -= OnValueChanged;
                    _userDatabase.ValueChanged += OnValueChanged;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void UpdateValuesFromFirebaseSnapshot(DataSnapshot snapshot)
        {
            UpdateValuesFromFirebaseSnapshot(snapshot, false);
        }

        public void UpdateValuesFromFirebaseSnapshot(DataSnapshot snapshot, bool migrate)
        {
            if (snapshot == null)
            {
                return;
            }
            // A snapshot of a missing node changes nothing and dispatches no signal.
            if (snapshot.Exists)
            {
                string name = (string.Empty + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.Name).Value);
                // Prefixing "0" turns a missing child (a null Value) into "0", which gives 0,
                // while a stored 42 becomes "042" and still parses as 42.
                int diamonds = int.Parse("0" + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.Diamonds).Value);
                int bestScore = int.Parse("0" + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.HighScore).Value);
                int totalScore = int.Parse("0" + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.TotalScore).Value);
                int maxLevel = int.Parse("0" + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.MaxLevel).Value);
                int gameCount = int.Parse("0" + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.GameCount).Value);
                int reinstalls = int.Parse("0" + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.Reinstalls).Value);
                _dateCreated = int.Parse("0" + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.Created).Value);
                int watchedInterstitials = int.Parse("0" + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.IntersititialAd).Value);
                int watchedRewarded = int.Parse("0" + snapshot.Child(FirebaseConstants.RealtimeDatabase.Members.RewardedAd).Value);
                // Ad counters only ever rise from the server. They are written straight to
                // persistence, bypassing the setters, so no new upload is scheduled.
                if (watchedInterstitials > ShownInterstitialCount)
                {
                    PersistenceService.SetInt("WatchedInterstitialAds", watchedInterstitials);
                }
                if (watchedRewarded > ShownRewardedAdCount)
                {
                    PersistenceService.SetInt("WatchedRewardedAds", watchedRewarded);
                }
                // A merge from a change notification always takes the server name, while a
                // migrating merge lets a non-empty local name stand.
                if (!migrate || string.IsNullOrEmpty(UserDetailsModel.Name))
                {
                    UserDetailsModel.Name = name;
                }
                // Diamonds are copied unconditionally, so the server value replaces the local one
                // even when it is lower. The stats below keep whichever value is higher.
                ApplicationModel.Diamonds = diamonds;
                if (bestScore > ApplicationModel.HighScore)
                {
                    ApplicationModel.HighScore = bestScore;
                }
                if (totalScore > ApplicationModel.TotalScore)
                {
                    ApplicationModel.TotalScore = totalScore;
                }
                if (maxLevel > ApplicationModel.MaxLevel)
                {
                    ApplicationModel.MaxLevel = maxLevel;
                }
                if (reinstalls > ApplicationModel.Reinstalls)
                {
                    ApplicationModel.Reinstalls = reinstalls;
                }
                // A higher game count on the server is adopted, and one more reinstall is counted
                // and written back at once.
                if (gameCount > ApplicationModel.GameCount)
                {
                    ApplicationModel.GameCount = gameCount;
                    ReInstalled();
                }
                // Listeners get the raw snapshot after the models are updated.
                FirebaseUserDataUpdated.Dispatch(snapshot);
            }
        }

        private void ReInstalled()
        {
            // The increment goes through the model, and WriteUserData then uploads it immediately.
            // The read-back after that write finds equal game counts, so this does not repeat.
            ++ApplicationModel.Reinstalls;
            WriteUserData();
        }

        #region Events

        private void OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (e.DatabaseError != null)
            {
                Debug.LogError("Firebase Database Error: " + e.DatabaseError);
            }
            // Errors are logged and then dropped, and so are notifications for a missing node.
            if (e.DatabaseError != null || e.Snapshot == null || !e.Snapshot.Exists)
            {
                return;
            }
            // Merges without migrate, so the server name replaces the local one.
            UpdateValuesFromFirebaseSnapshot(e.Snapshot);
        }

        private void OnLocalDataUpdated(int value)
        {
            // While a write is pending, further changes are absorbed, so a burst of signals yields
            // one upload five seconds after the first. WriteUserData clears the tween so the next
            // change can schedule again. The int argument only matches the signal signature and is
            // ignored.
            if (_delayedWriteTween != null)
            {
                return;
            }
            _delayedWriteTween = DOVirtual.DelayedCall(5, () =>
            {
                WriteUserData();
            });
        }

        private void OnDiamondsChanged(int value)
        {
            // Diamond changes skip the debounce and upload immediately, which also cancels any
            // pending delayed write.
            WriteUserData();
        }

        private void OnAdvertisingIdChanged(string id)
        {
            OnLocalDataUpdated(0);
        }

        private void OnGeoIpReady(GeoIpVO vo)
        {
            OnLocalDataUpdated(0);
        }

        private void OnNoAdsStatusChanged(bool status)
        {
            OnLocalDataUpdated(0);
        }

        private void OnFacebookLoginResult(bool success)
        {
            OnLocalDataUpdated(0);
        }

        private void OnOneSignalIdsAvailable(IdsAvailableVO vo)
        {
            OnLocalDataUpdated(0);
        }

        #endregion
    }
}
