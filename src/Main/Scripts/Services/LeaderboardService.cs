/*
 * Keeps the player's global, country and Facebook leaderboard standings and reports the high score
 * on a timer. Callers of the three getters receive promises that are queued per leaderboard type
 * and settled together when a load finishes, and the last list of each type is cached for later
 * reads. One HTTP request fills both the Global and Country lists, and failures retry every two
 * seconds until three errors fail the queued promises with empty lists. Two self-restarting
 * coroutines run from PostConstruct: one posts the high score when it has changed, the other
 * reloads the global board and publishes a five-entry window around the player when their rank
 * moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.GeoIpService.Services.Interfaces;
using Assets.Core.GeoIPService.Services.VOs;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Core.RoutineRunnerService.Interfaces;
using Assets.Main.Scripts.Extensions;
using Assets.Main.Scripts.Helpers;
using Assets.Main.Scripts.Helpers.Constants;
using Assets.Main.Scripts.Helpers.Local;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Services.Signals;
using Assets.Main.Scripts.Services.VOs;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;
using Assets.StrangeIoC.scripts.strange.extensions.promise.impl;
using Facebook.Unity;
using Firebase.RemoteConfig;
using Newtonsoft.Json;
using UnityEngine;
using IngameLeaderboardReadySignal = Assets.Main.Scripts.Services.Signals.IngameLeaderboardReadySignal;

namespace Assets.Main.Scripts.Services
{
    public class LeaderboardService : ILeaderboardService
    {
        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public IFirebaseService FirebaseService { get; set; }

        [Inject]
        public IRoutineRunnerService RoutineRunnerService { get; set; }

        [Inject]
        public IGeoIpService GeoIpService { get; set; }

        [Inject]
        public IPersistenceService PersistenceService { get; set; }

        [Inject]
        public LeaderboardReadySignal LeaderboardReady { get; set; }

        [Inject]
        public LeaderboardOrderChangedSignal LeaderboardOrderChanged { get; set; }

        [Inject]
        public HighScoreChangedSignal HighScoreChanged { get; set; }

        [Inject]
        public IUserDetailsModel UserDetailsModel { get; set; }

        [Inject]
        public IngameLeaderboardReadySignal IngameLeaderboardReady { get; set; }

        /// <summary>
        /// The player's own entry from the last successful load of each board; each stays null
        /// until a list containing an entry marked IsMine arrives, and is used as the old position
        /// when detecting rank changes.
        /// </summary>
        public LeaderboardEntryVO MeGlobal { get; private set; }
        public LeaderboardEntryVO MeCountry { get; private set; }
        public LeaderboardEntryVO MeFacebook { get; private set; }

        /// <summary>
        /// Callers waiting on each board type. Every loader copies the list, clears it, then
        /// settles the copy, so callbacks that request again are queued for the next load instead
        /// of the current one.
        /// </summary>
        private Dictionary<LeaderboardType, List<IPromise<LeaderboardEntryVO[]>>> _promises = new Dictionary<LeaderboardType, List<IPromise<LeaderboardEntryVO[]>>>
        {
            {LeaderboardType.Global, new List<IPromise<LeaderboardEntryVO[]>>()},
            {LeaderboardType.Country, new List<IPromise<LeaderboardEntryVO[]>>()},
            {LeaderboardType.Facebook, new List<IPromise<LeaderboardEntryVO[]>>()},
        };

        /// <summary>
        /// Last delivered array per type, pre-filled with empty arrays so that
        /// GetIngameLeaderboardList can read the Global entry before any load has finished.
        /// </summary>
        private Dictionary<LeaderboardType, LeaderboardEntryVO[]> _lists = new Dictionary<LeaderboardType, LeaderboardEntryVO[]>()
        {
            {LeaderboardType.Global, new LeaderboardEntryVO[0]},
            {LeaderboardType.Country, new LeaderboardEntryVO[0]},
            {LeaderboardType.Facebook, new LeaderboardEntryVO[0]},
        };

        #region CoreMethods

        /// <summary>
        /// Together with _routine, marks a Global/Country load in progress; while either is set,
        /// GetLeaderboard only queues the promise.
        /// </summary>
        private bool _routineRunning;
        private Coroutine _routine;
        /// <summary>
        /// Consecutive failures of the shared Global/Country load; reset to zero on success or once
        /// the limit of three fails all waiting promises.
        /// </summary>
        private int _globalErrorCount;
        private int _facebookErrorCount;
        /// <summary>
        /// Set by high score changes and cleared only after a successful post, so a failed report
        /// is retried on the next timer tick.
        /// </summary>
        private bool _reportScore;
        /// <summary>
        /// Player's global OrderInt when the in-game timer last started; -1 means no position was
        /// known yet.
        /// </summary>
        private int _lastOrder = -1;

        /// <summary>
        /// Subscribes to high score changes and starts both timers; each timer reschedules itself,
        /// so every one runs once per construction.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            HighScoreChanged.AddListener(OnHighScoreChanged);
            RoutineRunnerService.StartCoroutine(ReportScoreTimer());

            // start ingame leaderboard timer
            RoutineRunnerService.StartCoroutine(IngameLeaderboardTimer());
        }

        /// <summary>
        /// Captures the rank, waits, reloads the global board and compares ranks. A new timer is
        /// started only from the success callback of GetGlobal, so a failed load ends the cycle.
        /// </summary>
        IEnumerator IngameLeaderboardTimer()
        {
            // capture initial order
            _lastOrder = MeGlobal == null ? -1 : MeGlobal.OrderInt;

            // A configured value whose floor is zero or less falls back to 300 seconds; for
            // example 0.4 floors to 0 and gives 300.
            var seconds = FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Leaderboard.IngameSeconds).FloatValue();
            seconds = (Mathf.FloorToInt(seconds) <= 0) ? 300 : seconds;

            yield return new WaitForSeconds(seconds);

            // load global leaderboard
            GetGlobal().Then((list) =>
            {
                var currOrder = MeGlobal == null ? -1 : MeGlobal.OrderInt;
                // Lower OrderInt means a better rank, so an equal or smaller number counts as
                // moving up.
                var goingUp = currOrder == -1 || currOrder <= _lastOrder;
                var ingameList = GetIngameLeaderboardList();

                // Publishes only when the rank actually changed and an earlier rank existed; the
                // first cycle after a fresh start never dispatches because _lastOrder is -1.
                if (ingameList != null && ingameList.Length > 0 && currOrder != _lastOrder && _lastOrder != -1)
                {
                    IngameLeaderboardReady.Dispatch(ingameList, goingUp);
                }

                RoutineRunnerService.StartCoroutine(IngameLeaderboardTimer());
            });
        }

        /// <summary>
        /// Builds a five-entry window of the global list around the player, or returns an empty
        /// array when the player is absent or the window would run past either end of the list.
        /// </summary>
        public LeaderboardEntryVO[] GetIngameLeaderboardList()
        {
            var globals = _lists[LeaderboardType.Global];
            // An empty array here stands for "nothing to show" to the caller, not a failure.
            if (globals == null || globals.Length == 0) return new LeaderboardEntryVO[0];

            // always have 5 in list
            var ingameList = new IngameLeaderboardList
            {
                List = new LeaderboardEntryVO[5]
            };

            // find my index in list
            var idx = -1;
            for (var i = 0; i < globals.Length; i++)
            {
                if (globals[i] != null && globals[i].IsMine)
                {
                    idx = i;
                    break;
                }
            }

            // set slots             
            if (idx <= -1) return new LeaderboardEntryVO[0];
            var possibleMove = false; 
            
            // possible up
            var goingUp = _lastOrder == -1 || globals[idx].OrderInt <= _lastOrder;
            // Moving up puts the player in slot 1 with one entry above and three below (list
            // indexes idx-1 to idx+3); moving down puts them in slot 3 with three above and one
            // below (idx-3 to idx+1).
            var slotIndex = goingUp ? -1 : -3;
            var max = goingUp ? 3+1 : 0+1+1;
            
            // For example, moving up with idx 10 copies globals[9..13] into slots 0..4; with idx 0
            // the first index is -1 and the whole window is dropped.
            while (slotIndex < max)
            {
                var listIndex = idx + slotIndex;
                if (listIndex < 0 || listIndex >= globals.Length)
                {
                    possibleMove = true;
                    break;
                }
                // Maps slotIndex to 0..4 in both directions: up runs -1..3 plus 1, down runs -3..1
                // plus 1 plus 2.
                var slot = slotIndex + 1;
                if (!goingUp) slot += 2;
                ingameList.List[slot] = globals[listIndex];
                slotIndex++;
            }

            if (possibleMove)
            {
                return new LeaderboardEntryVO[0];
            }

            return ingameList.List;
        }

        /// <summary>
        /// Checks the dirty flag on a fixed interval, so several high score changes in one interval
        /// lead to a single post.
        /// </summary>
        IEnumerator ReportScoreTimer()
        {
            var seconds = FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Leaderboard.HighscoreSeconds).FloatValue();
            // Same fallback rule as the in-game timer, with 60 seconds as the default.
            seconds = (Mathf.FloorToInt(seconds) <= 0) ? 60 : seconds;

            yield return new WaitForSeconds(seconds);

            // Posts the current ApplicationModel.HighScore, not the value carried by the change
            // signal.
            if (_reportScore)
            {
                yield return ReportScoreRoutine(ApplicationModel.HighScore);
            }

            RoutineRunnerService.StartCoroutine(ReportScoreTimer());
        }

        [Deconstruct]
        public void Deconstruct()
        {
            HighScoreChanged.RemoveListener(OnHighScoreChanged);
        }

        #endregion

        /// <summary>
        /// Only marks the score dirty; the actual post happens on the next ReportScoreTimer tick.
        /// </summary>
        private void OnHighScoreChanged(int score)
        {
            _reportScore = true;
        }

        /// <summary>
        /// Ignores the passed score and only sets the flag, so the value sent is whatever
        /// ApplicationModel.HighScore holds at the next tick.
        /// </summary>
        public void ReportScore(long score)
        {
            _reportScore = true;
        }

        /// <summary>
        /// Posts id, name, score, country, photo and a hash to the configured URL and updates
        /// HasInternet from the outcome.
        /// </summary>
        private IEnumerator ReportScoreRoutine(long score)
        {
            // The advertising id takes priority, then the Firebase user id; with neither the
            // report is skipped and the flag stays set for the next tick.
            var id = !string.IsNullOrEmpty(ApplicationModel.AdvertisingId) ? ApplicationModel.AdvertisingId : (FirebaseService.User != null) ? FirebaseService.User.UserId : string.Empty;
            if (string.IsNullOrEmpty(id))
            {
                yield break;
            }

            var country = GeoIpService.Info != null ? GeoIpService.Info.CountryCode : string.Empty;
            var url = FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Leaderboard.HighscoreUrl).StringValue;
            var md5 = System.Security.Cryptography.MD5.Create();
            // The hash is MD5 over the id, name, score and country joined with fixed literals in
            // between, written as lowercase hex; any change to field order or text changes the
            // hash sent.
            var bytes = md5.ComputeHash(System.Text.Encoding.Default.GetBytes("The" + id + "D" + UserDetailsModel.Name + "G" + score + "ga" + country + "me"));
            var sb = new System.Text.StringBuilder();
            for (var i = 0; i < bytes.Length; i++)
            {
                sb.Append(bytes[i].ToString("x2"));
            }
            var hash = sb.ToString();

            var form = new WWWForm();
            form.AddField("id", id);
            form.AddField("name", UserDetailsModel.Name);
            form.AddField("score", score.ToString());
            form.AddField("country", country);
            form.AddField("photo", UserDetailsModel.Photo);
            form.AddField("hash", hash);

            var www = new WWW(url, form);
            yield return www;

            // A request counts as failed only when it has an error and no body text; a response
            // carrying an error but some text is treated as success.
            if (!string.IsNullOrEmpty(www.error) && string.IsNullOrEmpty(www.text))
            {
                www.Dispose();
                ApplicationModel.HasInternet = false;
                yield break;
            }

            www.Dispose();
            ApplicationModel.HasInternet = true;
            _reportScore = false;
        }

        public IPromise<LeaderboardEntryVO[]> GetGlobal()
        {
            return GetLeaderboard(LeaderboardType.Global);
        }

        public IPromise<LeaderboardEntryVO[]> GetCountry()
        {
            return GetLeaderboard(LeaderboardType.Country);
        }

        /// <summary>
        /// Queues the promise even when not logged in to Facebook; in that case nothing is
        /// requested and it stays pending until a later parse settles the Facebook queue.
        /// </summary>
        public IPromise<LeaderboardEntryVO[]> GetFacebook()
        {
            var future = new Promise<LeaderboardEntryVO[]>();
            _promises[LeaderboardType.Facebook].Add(future);

            if (!FB.IsLoggedIn)
            {
                return future;
            }

            FB.API("/app/scores?fields=score,user", HttpMethod.GET, ParseFacebookLeaderboard);
            return future;
        }

        /// <summary>
        /// Global and Country share one loader and one response, so a request for either type
        /// starts at most one load and the promises of both types are settled by it.
        /// </summary>
        private IPromise<LeaderboardEntryVO[]> GetLeaderboard(LeaderboardType type)
        {
            var promise = new Promise<LeaderboardEntryVO[]>();
            _promises[type].Add(promise);

            if (_routine != null || _routineRunning)
            {
                return promise;
            }

            // Set before any GeoIP wait so that requests made while the location loads are queued
            // instead of starting a second load.
            _routineRunning = true;
            if (GeoIpService.Info != null)
            {
                _routine = RoutineRunnerService.StartCoroutine(LoadLeaderboard(type));
            }
            else
            {
                // Waits for GeoIP info first because the country code is part of the request URL.
                GeoIpService.Load().Then((vo) =>
                {
                    _routine = RoutineRunnerService.StartCoroutine(LoadLeaderboard(type));
                });
            }

            return promise;
        }

        /// <summary>
        /// Loads both lists, detects rank changes, caches the lists, settles queued promises and
        /// fires ready signals. Retries nest inside this coroutine after a two-second wait.
        /// </summary>
        private IEnumerator LoadLeaderboard(LeaderboardType type)
        {
            // Reached on the attempt after the third failure: fails all Global and Country
            // promises, caches and publishes empty lists, and clears the running flags.
            if (_globalErrorCount >= 3)
            {
                ApplicationModel.HasInternet = false;
                _globalErrorCount = 0;
                var empty = new LeaderboardEntryVO[0];
                var exception = new Exception();

                foreach (var lt in new[] {LeaderboardType.Global, LeaderboardType.Country})
                {
                    var promises = new List<IPromise<LeaderboardEntryVO[]>>(_promises[lt]);
                    _promises[lt].Clear();

                    for (var i = 0; i < promises.Count; i++)
                    {
                        promises[i].ReportFail(exception);
                    }

                    _lists.Remove(lt);
                    _lists.Add(lt, empty);                    
                    
                    LeaderboardReady.Dispatch(lt, empty);
                }

                _routineRunning = false;
                _routine = null;

                yield break;
            }

            _routineRunning = true;
            yield return null;

            // Without an id the attempt counts as a failure and is retried, so a missing id ends
            // in the failure branch after three tries.
            var id = !string.IsNullOrEmpty(ApplicationModel.AdvertisingId) ? ApplicationModel.AdvertisingId : (FirebaseService.User != null) ? FirebaseService.User.UserId : string.Empty;
            if (string.IsNullOrEmpty(id))
            {
                _globalErrorCount++; // hoping we get an id
                yield return new WaitForSeconds(2);
                yield return LoadLeaderboard(type);
                yield break;
            }
            var country = GeoIpService.Info != null ? GeoIpService.Info.CountryCode : string.Empty;
            var url = FirebaseConstants.CloudFunctions.Leaderboard(type, id, country);
            Debug.LogError("Leaderboard Loading: " + url);
            var www = new WWW(url);
            yield return www;

            // Same failure rule as the score report: an error with no body text.
            if (!string.IsNullOrEmpty(www.error) && string.IsNullOrEmpty(www.text))
            {
                www.Dispose();
                _globalErrorCount++;
                yield return new WaitForSeconds(2);
                yield return LoadLeaderboard(type);
                yield break;
            }

            LeaderboardEntryList list = null;
            try
            {
                list = JsonConvert.DeserializeObject<LeaderboardEntryList>(www.text);
            }
            catch (Exception ex)
            {
                list = null;
                Debug.LogError(ex.Message);
            }
            www.Dispose();

            // A response that parses but holds neither list is also treated as a failure and
            // retried.
            if (list == null || (list.global == null && list.country == null))
            {
                _globalErrorCount++;
                yield return new WaitForSeconds(2);
                yield return LoadLeaderboard(type);
                yield break;
            }
            // Either list may be missing; replacing it with an empty array lets the loops below
            // run without null checks.
            list.global = list.global ?? new LeaderboardEntryVO[0];
            list.country = list.country ?? new LeaderboardEntryVO[0];

            // Entries ranked above the player go into Before; entries after them go into After
            // only once a new rank was recorded, otherwise everything lands in Before.
            var globalChangeVO = new LeaderboardOrderChangeVO
            {
                Type = LeaderboardEntryVO.EntryType.Firebase,
                MeOld = MeGlobal
            };
            for (var i = 0; i < list.global.Length; i++)
            {
                var vo = list.global[i];
                vo.Type = LeaderboardEntryVO.EntryType.Firebase;
                if (vo.IsMine)
                {
                    // MeNew is set only when a previous entry exists and its Order differs; the
                    // first load only records MeGlobal.
                    if (MeGlobal != null && vo.Order != MeGlobal.Order)
                    {
                        globalChangeVO.MeNew = vo;
                        globalChangeVO.GoingUp = vo.OrderInt < MeGlobal.OrderInt;
                    }
                    MeGlobal = vo;
                    // The server's global score becomes the local high score, truncated to int
                    // from the long value.
                    ApplicationModel.HighScore = (int)MeGlobal.ScoreLong;
                }
                else if (globalChangeVO.MeNew == null)
                {
                    globalChangeVO.Before.Add(vo);
                }
                else
                {
                    globalChangeVO.After.Add(vo);
                }
            }
            if (globalChangeVO.MeOld != null && globalChangeVO.MeNew != null && globalChangeVO.MeOld.Order != globalChangeVO.MeNew.Order)
            {
                LeaderboardOrderChanged.Dispatch(LeaderboardType.Global, globalChangeVO);
            }

            var countryChangeVO = new LeaderboardOrderChangeVO
            {
                Type = LeaderboardEntryVO.EntryType.Firebase,
                MeOld = MeCountry
            };
            // Same change detection as the global list, for the country board, without touching
            // the high score.
            for (var i = 0; i < list.country.Length; i++)
            {
                var vo = list.country[i];
                vo.Type = LeaderboardEntryVO.EntryType.Firebase;
                if (vo.IsMine)
                {
                    if (MeCountry != null && vo.Order != MeCountry.Order)
                    {
                        countryChangeVO.MeNew = vo;
                        countryChangeVO.GoingUp = vo.OrderInt < MeCountry.OrderInt;
                    }
                    MeCountry = vo;
                }
                else if (countryChangeVO.MeNew == null)
                {
                    countryChangeVO.Before.Add(vo);
                }
                else
                {
                    countryChangeVO.After.Add(vo);
                }
            }
            if (countryChangeVO.MeOld != null && countryChangeVO.MeNew != null && countryChangeVO.MeOld.Order != countryChangeVO.MeNew.Order)
            {
                LeaderboardOrderChanged.Dispatch(LeaderboardType.Country, countryChangeVO);
            }

            // An empty list leaves its cached array in place and its promises pending instead of
            // resolving them with nothing.
            foreach (var lt in new[] {LeaderboardType.Global, LeaderboardType.Country})
            {
                var entrieVos = lt == LeaderboardType.Global ? list.global : list.country;
                if (entrieVos.Length == 0) continue;
                _lists.Remove(lt);
                _lists.Add(lt, entrieVos);
                var promises = new List<IPromise<LeaderboardEntryVO[]>>(_promises[lt]);
                _promises[lt].Clear();
                for (var i = 0; i < promises.Count; i++)
                {
                    promises[i].Dispatch(entrieVos);
                }                
                LeaderboardReady.Dispatch(lt, entrieVos);
            }

            // Success clears the error count and both running flags so the next request can start
            // a new load.
            ApplicationModel.HasInternet = true;
            _globalErrorCount = 0;
            _routine = null;
            _routineRunning = false;
        }

        /// <summary>
        /// After three Facebook failures fails the queued promises and publishes an empty list;
        /// otherwise waits two seconds and requests again.
        /// </summary>
        private IEnumerator ReloadFacebook()
        {
            if (_facebookErrorCount >= 3)
            {
                _facebookErrorCount = 0;
                var empty = new LeaderboardEntryVO[0];
                var exception = new Exception();

                var promises = new List<IPromise<LeaderboardEntryVO[]>>(_promises[LeaderboardType.Facebook]);
                _promises[LeaderboardType.Facebook].Clear();
                for (var i = 0; i < promises.Count; i++)
                {
                    promises[i].ReportFail(exception);
                }

                _lists.Remove(LeaderboardType.Facebook);
                _lists.Add(LeaderboardType.Facebook, empty);
                LeaderboardReady.Dispatch(LeaderboardType.Facebook, empty);

                yield break;
            }

            yield return new WaitForSeconds(2);
            // GetFacebook queues a fresh promise next to the pending ones, and the next successful
            // parse settles all of them together.
            GetFacebook();
        }

        /// <summary>
        /// Turns the Graph API response into entries, detects the player's rank change and settles
        /// the Facebook queue.
        /// </summary>
        private void ParseFacebookLeaderboard(IGraphResult result)
        {
            if (result == null || !string.IsNullOrEmpty(result.Error) || string.IsNullOrEmpty(result.RawResult))
            {
                _facebookErrorCount++;
                RoutineRunnerService.StartCoroutine(ReloadFacebook());
                return;
            }
            _facebookErrorCount = 0;

            // Each item in "data" is read as a dictionary with a long "score" and a "user"
            // dictionary holding "name" and "id".
            var list = result.ResultDictionary.ContainsKey("data") ? (List<object>)result.ResultDictionary["data"] : null;
            var entries = new List<LeaderboardEntryVO>();
            if (list != null)
            {
                var changeVO = new LeaderboardOrderChangeVO
                {
                    Type = LeaderboardEntryVO.EntryType.Facebook,
                    MeOld = MeFacebook
                };
                for (var i = 0; i < list.Count; i++)
                {
                    var d = (Dictionary<string, object>)list[i];

                    if (d == null) continue;

                    var score = (long)d["score"];
                    var user = (Dictionary<string, object>)d["user"];
                    var name = (string)user["name"];
                    var id = (string)user["id"];
                    
                    // The player's entry is found by matching the user id with the current access
                    // token.
                    var isMine = id == AccessToken.CurrentAccessToken.UserId;
                    var entry = new LeaderboardEntryVO
                    {
                        Type = LeaderboardEntryVO.EntryType.Facebook,
                        Id = id,
                        IsMine = isMine,
                        Order = (i+1).ToString(),
                        Score = score.ToString(),
                        Name = name,
                        PhotoUrl = string.Format("https://graph.facebook.com/{0}/picture?width=70", id)
                    };
                    // Order comes from the position in the response, so entries with zero score
                    // are left out but still use a number; if the first item scores 0, the first
                    // kept entry has Order "2".
                    if (score > 0) entries.Add(entry);
                    if (isMine)
                    {
                        if (MeFacebook != null && entry.Order != MeFacebook.Order)
                        {
                            changeVO.MeNew = entry;
                            changeVO.GoingUp = entry.OrderInt < MeFacebook.OrderInt;
                        }
                        MeFacebook = entry;
                    }
                    else if (changeVO.MeNew == null)
                    {
                        changeVO.Before.Add(entry);
                    }
                    else
                    {
                        changeVO.After.Add(entry);
                    }
                }

                if (changeVO.MeOld != null && changeVO.MeNew != null && changeVO.MeOld.Order != changeVO.MeNew.Order)
                {
                    LeaderboardOrderChanged.Dispatch(LeaderboardType.Facebook, changeVO);
                }
            }

            // Promises are settled even when "data" is missing, then with an empty array.
            var fbList = entries.ToArray();
            var promises = new List<IPromise<LeaderboardEntryVO[]>>(_promises[LeaderboardType.Facebook]);
            _promises[LeaderboardType.Facebook].Clear();
            for (var i = 0; i < promises.Count; i++)
            {
                promises[i].Dispatch(fbList);
            }

            // Replaces the cached Facebook array before announcing it, so listeners reading _lists
            // through other methods see the new list.
            _lists.Remove(LeaderboardType.Facebook);
            _lists.Add(LeaderboardType.Facebook, fbList);
            LeaderboardReady.Dispatch(LeaderboardType.Facebook, fbList);
        }
    }
}
