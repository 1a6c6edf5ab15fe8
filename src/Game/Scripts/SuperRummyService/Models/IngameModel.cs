/*
 * Keeps the player's score, level, lucky number level and game state, and turns each change into
 * signals. Setting Score recomputes Level from a score table that is read from remote config and
 * cached in static fields. Level and LuckyNumberLevel each dispatch a change signal, plus a
 * level-up signal on a rise. Move and trash counts live in ApplicationModel and are only passed
 * through here, with each decrease counted as a use in IngameStatsModel. LoadData and GetData move
 * score, level and lucky level to and from the save object, and GoCheckPoint jumps to the start of
 * a level and saves.
 */
using System;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using static Assets.Main.Scripts.FirebaseConstants;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.RemoteConfig;
using UnityEngine;

namespace Assets.Game.Scripts.SuperRummyService.Models
{
    public class IngameModel : IIngameModel
    {
        #region Injection

        [Inject]
        public ScoreChangedSignal ScoreChanged { get; set; }

        [Inject]
        public LevelUpSignal LevelUp { get; set; }

        [Inject]
        public LevelChangedSignal LevelChanged { get; set; }

        [Inject]
        public HasMoveRightSignal HasMove { get; set; }
        
        [Inject]
        public MoveRightCountSignal MoveCount { get; set; }

        [Inject]
        public MoveUsedSignal MoveUsed { get; set; }

        [Inject]
        public HasTrashRightSignal HasTrash { get; set; }
        
        [Inject]
        public TrashRightCountSignal TrashCount { get; set; }

        [Inject]
        public TrashUsedSignal TrashUsed { get; set; }

        [Inject]
        public LuckyNumberLevelUpSignal LuckyNumberLevelUp { get; set; }
        
        [Inject]
        public LuckyNumberLevelChangedSignal LuckyNumberLevelChanged { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChanged { get; set; }

        [Inject]
        public ITileBucketModel TileBucketModel { get; set; }

        [Inject]
        public IIngameStatsModel IngameStatsModel { get; set; }

        [Inject]
        public ISaveGameService SaveGameService { get; set; }

        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }

        [Inject]
        public LuckyNumberCellSelectedSignal LuckyNumberCellSelected { get; set; }

        [Inject]
        public CheckPointLoadedSignal CheckPointLoaded { get; set; }

        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        #endregion

        #region Private

        private GameState _state;
        
        /// <summary>
        /// _score and _level hold the value plus a fixed offset, 23165 and 35135, which the Score
        /// and Level getters subtract; a fresh instance therefore reads Score 0 and Level 1.
        /// </summary>
        private int _score = 23165;
        private int _level = 35135;
        private int _luckyNumberLevel;

        /// <summary>
        /// Shared by all instances: the last parsed remote config string and the table built from
        /// it. GetScoreRanges reparses only when the string it reads differs from this one.
        /// </summary>
        private static string _levelScoreRangesString = string.Empty;
        private static int[] _levelScoreRanges = new int[0];
        
        #endregion

        #region Public

        /// <summary>
        /// Changing State dispatches GameStateChanged with the new value and logs it; assigning the
        /// current value does neither.
        /// </summary>
        public GameState State
        {
            get { return _state; }
            set
            {
                if (_state == value) return;
                
                _state = value;
                GameStateChanged.Dispatch(_state);
                Debug.LogWarningFormat("GameState: {0}", State);
            }
        }

        public bool LoadedGame { get; set; }

        /// <summary>
        /// The setter dispatches ScoreChanged only when the value differs, but it recomputes Level
        /// on every set, so a changed remote score table can move the level even when the score is
        /// unchanged.
        /// </summary>
        public int Score
        {
            get { return _score - 23165; }
            set
            {
                var oldValue = Score;
                _score = value + 23165;
                if (oldValue != value) ScoreChanged.Dispatch(Score);

                Level = CalculateLevel();
            }
        }

        /// <summary>
        /// Level is never read or stored below 1. Going from 2 to 3 dispatches LevelChanged(3) and
        /// then LevelUp(3); going down dispatches only LevelChanged.
        /// </summary>
        public int Level
        {
            get { return Mathf.Max(1, _level - 35135); }
            private set
            {
                var oldValue = Level;
                _level = Mathf.Max(1, value) + 35135;
                
                if (Level != oldValue) LevelChanged.Dispatch(Level);
                if (Level > oldValue) LevelUp.Dispatch(Level);
            }
        }

        public bool MoveRightUsed { get; set; }
        /// <summary>
        /// The count is stored in ApplicationModel.Moves, and negative or unchanged values are
        /// ignored. Going from 3 to 2 dispatches HasMove(true), counts one use in IngameStatsModel,
        /// sets MoveRightUsed, and dispatches MoveUsed and then MoveCount(2). Going from 2 to 5
        /// dispatches only HasMove(true) and MoveCount(5). A drop of several counts as a single
        /// use.
        /// </summary>
        public int MoveRightCount
        {
            get { return ApplicationModel.Moves; }
            set
            {
                if (MoveRightCount == value || value < 0) return;
                
                var oldValue = MoveRightCount;
                ApplicationModel.Moves = value;
                HasMove.Dispatch(MoveRightCount > 0);
                if (MoveRightCount < oldValue)
                {
                    IngameStatsModel.MoveRightUseCount++;
                    MoveRightUsed = true;
                    MoveUsed.Dispatch();
                }

                MoveCount.Dispatch(MoveRightCount);
            }
        }

        public bool TrashRightUsed { get; set; }
        /// <summary>
        /// Same rules as MoveRightCount, but the count is stored in ApplicationModel.Trashes and
        /// uses are counted in TrashRightUseCount.
        /// </summary>
        public int TrashRightCount
        {
            get { return ApplicationModel.Trashes; }
            set
            {
                if (TrashRightCount == value || value < 0) return;
                
                var oldValue = TrashRightCount;
                ApplicationModel.Trashes = value;
                HasTrash.Dispatch(TrashRightCount > 0);
                if (TrashRightCount < oldValue)
                {
                    IngameStatsModel.TrashRightUseCount++;
                    TrashRightUsed = true;
                    TrashUsed.Dispatch();
                }

                TrashCount.Dispatch(TrashRightCount);
            }
        }

        /// <summary>
        /// Unlike Level, this has no lower clamp. A rise dispatches both LuckyNumberLevelChanged
        /// and LuckyNumberLevelUp; a fall dispatches only the first.
        /// </summary>
        public int LuckyNumberLevel
        {
            get { return _luckyNumberLevel; }
            set
            {
                var oldValue = _luckyNumberLevel;
                _luckyNumberLevel = value;
                if (_luckyNumberLevel != oldValue) LuckyNumberLevelChanged.Dispatch(_luckyNumberLevel);
                if (_luckyNumberLevel > oldValue) LuckyNumberLevelUp.Dispatch(_luckyNumberLevel);
            }
        }

        #endregion

        #region Life

        /// <summary>
        /// Runs once injection has finished, because Reset dispatches signals and calls
        /// IngameStatsModel.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            Reset();
        }

        #endregion

        #region Public

        public int CalculateLevel()
        {
            return CalculateLevel(Score);
        }

        /// <summary>
        /// Finds the last table entry below the score, and that entry's index is the level minus
        /// one. With {100,200,400} and a score of 250, the entries 100 and 200 are below it, so the
        /// result is 2. A score of exactly 200 stays at level 1, because the comparison is strict.
        /// </summary>
        public int CalculateLevel(int score)
        {
            // A zero or negative argument falls back to the current Score.
            if (score <= 0) score = Score;
            var scoreRange = GetScoreRanges();
            
            var scoreProgress = score;
            var levelByScore = 0;
            for (var i = 0; i < scoreRange.Length; i++)
            {
                if (scoreRange[i] < score)
                {
                    scoreProgress = score - scoreRange[i];
                    levelByScore = i;
                }
                else break;
            }

            // Past the last entry each further level spans that entry's score, as GetLevelScore
            // counts them: with {100,200,400}, 401 to 800 is level 3 and 801 to 1200 level 4.
            if (levelByScore == scoreRange.Length - 1 && scoreProgress > 0 && scoreRange[levelByScore] > 0)
            {
                levelByScore += (score - 1) / scoreRange[levelByScore] - 1;
            }

            return levelByScore + 1;
        }

        public int GetLevelScore()
        {
            return GetLevelScore(Level);
        }
        
        public int GetLevelScore(int level)
        {
            var scoreRange = GetScoreRanges();
            // A level inside the table returns its entry. Otherwise the result is the last entry
            // times (level+2-Length), so no level past the table is empty; with 3 entries ending in
            // 400, level 3 gives 400*2=800 and level 4 gives 400*3=1200.
            if (level >= 0 && level < scoreRange.Length)
            {
                return scoreRange[level];
            }

            return scoreRange[scoreRange.Length - 1] * (level + 2 - scoreRange.Length); 
        }

        /// <summary>
        /// Gives the fraction of the current level done, measured between GetLevelScore(Level - 1)
        /// and GetLevelScore(Level). With {100,200,400} and a score of 150, Level is 1, the span is
        /// 200 - 100 = 100 and 50 has been collected, so the result is 0.5. A zero span returns 0
        /// instead of dividing by zero.
        /// </summary>
        public float GetLevelProgress()
        {
            var totalLevelScore = GetLevelScore(Level) - GetLevelScore(Level - 1);
            var collectedLevelScore = Score - GetLevelScore(Level - 1);

            return totalLevelScore == 0 ? 0 : (float) collectedLevelScore / totalLevelScore;
        }

        /// <summary>
        /// Sets the score one point above the previous level's threshold, so Level lands on the
        /// requested level: level 3 with {100,200,400} gives a score of 401. The lucky level then
        /// becomes level - 1, and a lucky number is drawn and announced. The game is saved, and
        /// only after saving is CheckPointLoaded dispatched.
        /// </summary>
        public void GoCheckPoint(int level)
        {
            Score = GetLevelScore(level - 1) + 1;
            LuckyNumberLevel = level - 1;
            SuperRummyService.LuckyNumberCell.LuckyNumber = UnityEngine.Random.Range(1, LuckyNumberLevel);
            LuckyNumberCellSelected.Dispatch(SuperRummyService.LuckyNumberCell);
            SaveGameService.Save();

            CheckPointLoaded.Dispatch(level);
        }

        /// <summary>
        /// LuckyNumberLevel is zeroed before IngameStatsModel.Reset runs, because that reset copies
        /// the lucky level from this model.
        /// </summary>
        public void Reset()
        {
            State = GameState.Idle;
            Score = 0;
            LuckyNumberLevel = 0;
            
            IngameStatsModel.Reset();
        }

        public override string ToString()
        {
            return String.Format("[Score: {0}, Level: {1}, Move: {2}, Trash: {3}]", Score, Level, MoveRightCount, TrashRightCount);
        }

        /// <summary>
        /// Score is set first, which derives a Level from the table, and the saved Level then
        /// overwrites it. The lucky level is written straight to the field, so LuckyNumberLevelUp
        /// never fires here, but LuckyNumberLevelChanged is always dispatched.
        /// </summary>
        public void LoadData(IngameModelSaveVO data)
        {
            Score = data.Score;
            Level = Mathf.Max(1, data.Level);
            _luckyNumberLevel = data.LuckyNumberLevel;
            LuckyNumberLevelChanged.Dispatch(_luckyNumberLevel);
        }

        public IngameModelSaveVO GetData()
        {
            return new IngameModelSaveVO
            {
                Score = Score,
                Level = Level,
                LuckyNumberLevel = LuckyNumberLevel
            };
        }
        
        #endregion

        #region Privates

        /// <summary>
        /// Parses a comma list of level:score pairs, with levels counted from 1, into an array
        /// whose index level - 1 holds that level's score; "1:100,2:200,3:400" gives {100,200,400}.
        /// The array has one slot per comma part. A part that is blank, has no colon, or has a
        /// level of zero or a level that isn't a positive number is skipped and leaves its slot at
        /// 0. A score that fails to parse is stored as 0.
        /// </summary>
        private int[] GetScoreRanges()
        {
            var scoreRangesString = FirebaseRemoteConfig.GetValue(RemoteConfig.Scoring.LevelScoreRanges, null).StringValue;
            if (scoreRangesString == _levelScoreRangesString)
            {
                return _levelScoreRanges;
            }

            var strRanges = scoreRangesString.Split(',');
            _levelScoreRanges = new int[strRanges.Length];
            for (var i = 0; i < strRanges.Length; i++)
            {
                var strItem = string.IsNullOrEmpty(strRanges[i]) ? new []{"0", "0"} : strRanges[i].Split(':');
                if (strItem.Length < 2 || string.IsNullOrEmpty(strItem[0]) || string.IsNullOrEmpty(strItem[1]) || strItem[0] == "0") continue;

                var level = 0;
                if (!Int32.TryParse(strItem[0], out level)) continue;
                if (level <= 0) continue;

                var score = 0;
                Int32.TryParse(strItem[1], out score);

                _levelScoreRanges[level - 1] = score;
            }

            _levelScoreRangesString = scoreRangesString;
            return _levelScoreRanges;
        }

        #endregion
    }
}
