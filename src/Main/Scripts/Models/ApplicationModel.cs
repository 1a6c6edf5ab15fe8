using System.Collections.Generic;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.RemoteConfig;
using UnityEngine;

namespace Assets.Main.Scripts.Models
{
    public class ApplicationModel : IApplicationModel
    {
        [Inject]
        public IPersistenceService PersistenceService { get; set; }
        
        [Inject]
        public NoAdsStatusChangedSignal NoAdsStatusChanged { get; set; }
        
        [Inject]
        public DiamondsChangedSignal DiamondsChanged { get; set; }
        
        [Inject]
        public AdvertisingIdChangedSignal AdvertisingIdChanged { get; set; }
        
        [Inject]
        public MaxLevelChangedSignal MaxLevelChanged { get; set; }
        
        [Inject]
        public HighScoreChangedSignal HighScoreChanged { get; set; }
        
        [Inject]
        public TotalScoreChangedSignal TotalScoreChanged { get; set; }

        [Inject]
        public TrashesChangedSignal TrashesChanged { get; set; }

        [Inject]
        public MovesChangedSignal MovesChanged { get; set; }

        private int _adReloadCount = 0;
        private bool _adReloading = false;

        private int _day;

        public int AdReloadCount
        {
            get { return _adReloadCount; }
            set { _adReloadCount = value; }
        }
        
        public bool AdReloading
        {
            get { return _adReloading; }
            set { _adReloading = value; }
        }
        
        private bool _hasInternet = true;
        public bool HasInternet
        {
            get
            {
                return _hasInternet;
            }

            set
            {
                _hasInternet = value;
                if (value)
                    _adReloadCount = 0;
            }
        }
        
        public string AdvertisingId
        {
            get
            {
                return PersistenceService.GetString("AdId", string.Empty);
            }
            set
            {
                if (AdvertisingId == value || string.IsNullOrEmpty(value))
                    return;
                
              PersistenceService.SetString("AdId", value);
              AdvertisingIdChanged.Dispatch(value);
            }
        }
        
        public bool NoAds
        {
            get
            {
            return PersistenceService.GetInt("NoAds", 0) == 1;
            }
            set
            {
                if (NoAds == value)
                    return;
                
                PersistenceService.SetInt("NoAds", value ? 1 : 0);
              NoAdsStatusChanged.Dispatch(value);
            }
        }

        public int Diamonds
        {
            get
            {
                var diamonds = PersistenceService.GetInt("Diamonds", 200);

                if (diamonds < 0)
                    PersistenceService.SetInt("Diamonds", diamonds = 0);
                
                return diamonds;
            }
            set
            {
                if (Diamonds == value)
                    return;
                
                if (value < 0)
                    value = 0;
                
                PersistenceService.SetInt("Diamonds", value);
                DiamondsChanged.Dispatch(value);
            }
        }

        public int MaxLevel
        {
            get
            {
                return PersistenceService.GetInt("MaxLevel", 1);
            }
            set
            {
                if (MaxLevel >= value)
                    return;
                
                PersistenceService.SetInt("MaxLevel", value);
                MaxLevelChanged.Dispatch(value);
            }
        }

        public int HighScore
        {
            get
            {
                return PersistenceService.GetInt("HighScore", 0);
            }
            set
            {
                if (HighScore >= value)
                    return;
                
                PersistenceService.SetInt("HighScore", value);
                HighScoreChanged.Dispatch(value);
            }
        }

        public int TotalScore
        {
            get
            {
                return PersistenceService.GetInt("TotalScore", 0);
            }
            set
            {
                if (TotalScore >= value)
                    return;
                
                PersistenceService.SetInt("TotalScore", value);
                TotalScoreChanged.Dispatch(value);
            }
        }
        
        public int GameCount
        {
            get
            {
                return PersistenceService.GetInt("GameCount", 0);
            }
            set
            {
                if (GameCount >= value)
                    return;
                
                PersistenceService.SetInt("GameCount", value);
            }
        }
        
        public int SessionCount
        {
            get
            {
                return PersistenceService.GetInt("SessionCount", 0);
            }
            set
            {
                if (SessionCount >= value)
                    return;
                
                PersistenceService.SetInt("SessionCount", value);
            }
        }
        
        public int Reinstalls
        {
            get
            {
                return PersistenceService.GetInt("Reinstalls", 0);
            }
            set
            {
                if (Reinstalls >= value)
                    return;
                
                PersistenceService.SetInt("Reinstalls", value);
            }
        }
        
        public int Day
        {
            get
            {
                return _day;
            }
        }

        public int Trashes
        {
            get
            {
                var initialTrashCount = 5;

#if ENV_DEV
                initialTrashCount = 100;
#else
                initialTrashCount = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Ingame.StartingTrashes));
#endif
                var trashes = PersistenceService.GetInt("Trashes", initialTrashCount);

                if (trashes < 0)
                    PersistenceService.SetInt("Trashes", trashes = 0);
                
                return trashes;
            }
            set
            {
                if (Trashes == value)
                    return;
                
                if (value < 0)
                    value = 0;
                
                PersistenceService.SetInt("Trashes", value);
                TrashesChanged.Dispatch(value);
            }
        }

        public int Moves
        {
            get
            {
                var initialMoveCount = 5;

#if ENV_DEV
                initialMoveCount = 100;
#else
                initialMoveCount = FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(FirebaseConstants.RemoteConfig.Ingame.StartingMoves));
#endif
                var moves = PersistenceService.GetInt("Moves", initialMoveCount);

                if (moves < 0)
                    PersistenceService.SetInt("Moves", moves = 0);
                
                return moves;
            }
            set
            {
                if (Moves == value)
                    return;
                
                if (value < 0)
                    value = 0;
                
                PersistenceService.SetInt("Moves", value);
                MovesChanged.Dispatch(value);
            }
        }

        [PostConstruct]
        public void PostConstruct()
        {
            var unixtime = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
            var firstStamp = PersistenceService.GetInt("FirstStamp", unixtime);
            PersistenceService.SetInt("FirstStamp", firstStamp);
            
            System.DateTime now   = System.DateTime.UtcNow;

            System.DateTime first = new System.DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(firstStamp);
            System.TimeSpan span = now - first;
            
            _day = Mathf.RoundToInt((float)span.TotalDays);
        }

        public GameObject GameInstance { get; set; }
        
        private Dictionary<int, int> _iceTilePercentages = new Dictionary<int, int>();
        public Dictionary<int, int> IceTilePercentages {
            get
            {
                return _iceTilePercentages;
            }
            set
            {
                if (value == null)
                    return;
                
                _iceTilePercentages = value;
            }
        }
        
        private Dictionary<int, int> _concreteTilePercentages = new Dictionary<int, int>();
        public Dictionary<int, int> ConcreteTilePercentages {
            get
            {
                return _concreteTilePercentages;
            }
            set
            {
                if (value == null)
                    return;
                
                _concreteTilePercentages = value;
            }
        }
        
        
    }
}
