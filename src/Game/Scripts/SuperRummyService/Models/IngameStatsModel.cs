/*
 * Keeps statistics for the current game: turns, destroyed tiles, jokers, unfreezed tiles, move and
 * trash uses, multi-destroy counts, booster levels and play time. Play time is held as a running
 * total plus the start of the current stretch; ApplySessionTime folds the stretch into the total,
 * and GetData calls it before building the save object. Reset zeroes the counters and copies the
 * lucky level from IngameModel. LoadData restores every value and announces each booster level,
 * and ToDictionary flattens everything into string-keyed dictionaries.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Game.Scripts.SuperRummyService.Models
{
    public class IngameStatsModel : IIngameStatsModel
    {
        [Inject]
        public IIngameModel IngameModel { get; set; }

        [Inject]
        public BoosterLevelLoadedSignal BoosterLevelLoaded { get; set; }

        [Inject]
        public IngameTurnChangedSignal IngameTurnChanged { get; set; }

        /// <summary>
        /// Holds Time.time at the last Reset or ApplySessionTime; CurrentSessionDuration is
        /// measured from this point.
        /// </summary>
        public float CurrentSessionStartTime { get; set; }

        public float CurrentSessionDuration
        {
            get { return Time.time - CurrentSessionStartTime; }
        }

        private float _totalSessionDuration;
        public float TotalSessionDuration
        {
            get { return _totalSessionDuration; }
            set
            {
                _totalSessionDuration = value;
            }
        }

        private int _turn;
        /// <summary>
        /// Dispatches IngameTurnChanged only when the turn value actually changes.
        /// </summary>
        public int Turn
        {
            get { return _turn; }
            set
            {
                if (_turn == value) return;

                _turn = value;
                IngameTurnChanged.Dispatch(_turn);
            }
        }

        public int DestroyedTileCount { get; set; }

        public int LuckyNumberLevel { get; set; }

        public int GeneratedJokerCount { get; set; }
        
        public int UnfreezedTileCount { get; set; }
        
        public int MoveRightUseCount { get; set; }
        
        public int TrashRightUseCount { get; set; }
        
        /// <summary>
        /// Reset creates this as a SortedDictionary, so its keys come out in ascending order until
        /// LoadData replaces it with the saved dictionary.
        /// </summary>
        public IDictionary<int, int> MultipleDestroyCounts { get; set; }
        
        /// <summary>
        /// Reset leaves this and TotalSessionDuration as they are; only LoadData replaces them.
        /// </summary>
        private IDictionary<BoosterType, int> _boosterLevels = new Dictionary<BoosterType, int>();
        public IDictionary<BoosterType, int> BoosterLevels
        {
            get { return _boosterLevels; }
        }

        [PostConstruct]
        public void PostConstruct()
        {
            Reset();
        }

        /// <summary>
        /// With a start of 10 s and a Time.time of 70 s, 60 s is added and the start moves to 70,
        /// so a second call made right after adds almost nothing.
        /// </summary>
        public void ApplySessionTime()
        {
            TotalSessionDuration += CurrentSessionDuration;
            CurrentSessionStartTime = Time.time;
        }
        
        /// <summary>
        /// LuckyNumberLevel is copied from IngameModel rather than zeroed; IngameModel.Reset zeroes
        /// its own value before it calls this.
        /// </summary>
        public void Reset()
        {
            CurrentSessionStartTime = Time.time;
            Turn = 0;
            DestroyedTileCount = 0;
            LuckyNumberLevel = IngameModel.LuckyNumberLevel;
            GeneratedJokerCount = 0;
            UnfreezedTileCount = 0;
            MoveRightUseCount = 0;
            TrashRightUseCount = 0;
            if (MultipleDestroyCounts == null) MultipleDestroyCounts =
                new SortedDictionary<int, int>();
            MultipleDestroyCounts.Clear();
        }
        
        /// <summary>
        /// Writes the duration field directly and leaves CurrentSessionStartTime unchanged. Null
        /// dictionaries in the save become empty ones, and then BoosterLevelLoaded fires once for
        /// each booster with its level.
        /// </summary>
        public void LoadData(IngameStatsModelSaveVO data)
        {
            _totalSessionDuration = data.TotalSessionDuration;
            Turn = data.Turn;
            DestroyedTileCount = data.DestroyedTileCount;
            LuckyNumberLevel = data.LuckyNumberLevel;
            GeneratedJokerCount = data.GeneratedJokerCount;
            UnfreezedTileCount = data.UnfreezedTileCount;
            MoveRightUseCount = data.MoveRightUseCount;
            TrashRightUseCount = data.TrashRightUseCount;
            MultipleDestroyCounts = data.MultipleDestroyCounts ?? new Dictionary<int, int>();
            _boosterLevels = data.BoosterLevels ?? new Dictionary<BoosterType, int>();

            foreach (var kvp in BoosterLevels)
            {
                BoosterLevelLoaded.Dispatch(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Also folds the current stretch of play into the total. The dictionaries are passed by
        /// reference, so the save object and this model share them.
        /// </summary>
        public IngameStatsModelSaveVO GetData()
        {
            ApplySessionTime();
            
            return new IngameStatsModelSaveVO
            {
                TotalSessionDuration = _totalSessionDuration,
                Turn = _turn,
                DestroyedTileCount = DestroyedTileCount,
                LuckyNumberLevel = LuckyNumberLevel,
                GeneratedJokerCount = GeneratedJokerCount,
                UnfreezedTileCount = UnfreezedTileCount,
                MoveRightUseCount = MoveRightUseCount,
                TrashRightUseCount = TrashRightUseCount,
                MultipleDestroyCounts = MultipleDestroyCounts,
                BoosterLevels = _boosterLevels
            };
        }

        /// <summary>
        /// The counter maps become nested dictionaries whose keys and values are both strings made
        /// with ToString, while the scalar stats keep their numeric types. Fresh dictionaries are
        /// built on every call.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            var destroys = new Dictionary<string, object>();
            foreach (var kvp in MultipleDestroyCounts)
            {
                destroys.Add(kvp.Key.ToString(), kvp.Value.ToString());
            }
            
            var boosters = new Dictionary<string, object>();
            foreach (var kvp in _boosterLevels)
            {
                boosters.Add(kvp.Key.ToString(), kvp.Value.ToString());
            }
            
            var session = new Dictionary<string, object>();
            session.Add("duration", _totalSessionDuration);
            session.Add("turn", Turn);
            session.Add("destroyed", DestroyedTileCount);
            session.Add("lucky", LuckyNumberLevel);
            session.Add("joker", GeneratedJokerCount);
            session.Add("unfreezed", UnfreezedTileCount);
            session.Add("move", MoveRightUseCount);
            session.Add("trash", TrashRightUseCount);
            session.Add("destroys", destroys);
            session.Add("boosters", boosters);

            return session;
        }
    }
}
