/*
 * Runs the per-game rules for the queue of upcoming tiles and the lucky-number cell, and turns
 * match results into scores. The queue comes from the tile generator and is refilled only after
 * every entry is used. The lucky number sits on a random empty grid cell, earns a one-time bonus
 * when a matching plain number tile lands on it and is cleared when a match uses it.
 * CalculateScore updates the stats model and evaluates scoring expressions from Firebase Remote
 * Config, falling back to built-in ones. GetData and LoadData move the queue and lucky cell in and
 * out of save data, and changes are announced through the injected signals.
 */
using System.Linq;
using Assets.Core.Helper;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
using UnityEngine;
using Assets.Main.Scripts.B83.ExpressionParser;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using static Assets.Main.Scripts.FirebaseConstants;
using Firebase.RemoteConfig;

namespace Assets.Game.Scripts.SuperRummyService.Services
{
    public class SuperRummyService : ISuperRummyService
    {
        [Inject]
        public ITileGeneratorService TileGeneratorService { get; set; }
        [Inject]
        public IGridModel GridModel { get; set; }
        [Inject]
        public IIngameModel IngameModel { get; set; }
        [Inject]
        public IIngameStatsModel IngameStatsModel { get; set; }
        [Inject]
        public IApplicationModel ApplicationModel { get; set; }
        [Inject]
        public ITutorialService TutorialService { get; set; }

        [Inject]
        public NextTilesGeneratedSignal NextTilesGenerated { get; set; }
        [Inject]
        public NextTileUsedSignal NextTileUsed { get; set; }
        [Inject]
        public LuckyNumberCellSelectedSignal LuckyNumberCellSelected { get; set; }
        [Inject]
        public LuckyNumberCellUsedSignal LuckyNumberCellUsed { get; set; }
        [Inject]
        public LuckyNumberCellPlacedSignal LuckyNumberCellPlaced { get; set; }

        /// <summary>
        /// Starts at three; the setter keeps it above zero.
        /// </summary>
        private int _nextTileCount = 3;
        public int NextTileCount
        {
            get
            {
                return _nextTileCount;
            }
            set
            {
                // Zero or negative counts are ignored. A valid count regenerates the queue only
                // outside a loaded game, and even then GenerateNextTiles keeps the current queue
                // while any tile in it is unused.
                if (value <= 0)
                    return;
                _nextTileCount = value;
                if (!IngameModel.LoadedGame)
                    GenerateNextTiles(false);
            }
        }

        /// <summary>
        /// Used entries are set to null in place, so the array keeps its length until a new queue
        /// replaces it.
        /// </summary>
        public TileVO[] NextTiles { get; set; } 


        public GridCellVO LuckyNumberCell { get; private set; }

        public TileVO[] GenerateNextTiles(bool ignoreTutorial = false)
        {
            // Refills only once every entry is null or empty, and not during an active tutorial
            // unless ignoreTutorial is set; otherwise the current array, possibly null, is
            // returned.
            if (HasNextTile())
                return NextTiles;
            if (!ignoreTutorial && TutorialService.Active)
                return NextTiles;
            NextTiles = TileGeneratorService.Generate(NextTileCount);
            NextTilesGenerated.Dispatch(NextTiles);
            return NextTiles;
        }

        public bool HasNextTile()
        {
            return NextTiles != null && NextTiles.Any(t => t != null && !t.IsEmpty());
        }

        public void UseNextTile(TileDropTarget target, TileVO tile)
        {
            // With nothing left in the queue, a new queue is generated only when the grid still
            // has an empty cell, and the given tile is not consumed.
            if (!HasNextTile())
            {
                if (GridModel.HasEmptyCell())
                    GenerateNextTiles();
                return;
            }

            // Clears only the first entry equal to the tile and announces it; a tile not in the
            // queue changes nothing and dispatches nothing.
            for (int i = 0; i < NextTiles.Length; i++)
            {
                if (NextTiles[i] != null && NextTiles[i].Equals(tile))
                {
                    NextTiles[i] = null;
                    NextTileUsed.Dispatch(target, tile);
                    break;
                }
            }
        }

        public void SelectLuckyNumber()
        {
            // Skipped during a forced tutorial step and while a lucky cell with a positive number
            // already exists.
            if (TutorialService.IsStepForced() || (LuckyNumberCell != null && LuckyNumberCell.LuckyNumber > 0))
                return;
            bool found = GridModel.HasEmptyCell();
            // Keeps picking random cells until it finds an empty one; with no empty cell on the
            // grid none is picked until a later call.
            while (found)
            {
                int x = UnityEngine.Random.Range(0, GridModel.GetSize().X);
                int y = UnityEngine.Random.Range(0, GridModel.GetSize().Y);
                GridCellVO cell = GridModel.GetCell(x, y);
                if (cell != null && cell.IsEmpty())
                {
                    // The int overload of Range excludes its upper bound, so the number is 1 to
                    // Level; at level 3 it is 1, 2 or 3.
                    cell.LuckyNumber = UnityEngine.Random.Range(1, IngameModel.Level + 1);
                    LuckyNumberCell = cell;
                    LuckyNumberCellSelected.Dispatch(LuckyNumberCell);
                    break;
                }
            }
        }

        public void CheckLuckyNumberPlacing()
        {
            // With no active lucky cell, a new one is chosen instead of checking placement.
            if (LuckyNumberCell == null || LuckyNumberCell.LuckyNumber <= 0)
            {
                LuckyNumberCell = null;
                SelectLuckyNumber();
                return;
            }

            // An empty cell means nothing has been placed on it yet.
            if (LuckyNumberCell.IsEmpty())
                return;

            // Counts as placed only for a Number tile whose number equals the lucky number and
            // whose level is 0; any other tile leaves the cell waiting.
            TileVO type = LuckyNumberCell.Type;
            //not placed
            if (type == null || type.Type != TileType.Number || type.Number != LuckyNumberCell.LuckyNumber || type.Level > 0)
                return;

            //gives bonus
            if (!LuckyNumberCell.LuckyNumberPlacingBonusGived)
            {
                // The flag pays the 10 points once per cell, while the placed signal below fires
                // on every call that finds the tile in place.
                LuckyNumberCell.LuckyNumberPlacingBonusGived = true;
                IngameModel.Score += 10;
            }

            LuckyNumberCellPlaced.Dispatch(LuckyNumberCell, type);
        }

        public ScoreVO CalculateScore(MatchApplyResultVO vo)
        {
            // Forced tutorial steps and matches with no entries score nothing and leave the stats
            // untouched.
            if (TutorialService.IsStepForced())
                return new ScoreVO();

            int destroyedCount = vo.MatchResult.Matches.Count;
            if (destroyedCount == 0)
                return new ScoreVO();
            bool luckyPlaced = false;
            int luckyLevel = 0;
            bool isBooster = (vo.MatchResult.Tile.Type == TileType.Booster);
            bool notBooster = (!isBooster);

            // Looks for level-down cells that now hold their lucky number; luckyPlaced becomes
            // true only for a cell whose placement bonus was not yet paid, and that cell is then
            // marked paid.
            for (int i = 0; i < vo.LevelDownTiles.Count; i++)
            {
                GridCellVO cell = vo.LevelDownTiles[i];
                if (cell.LuckyNumber <= 0 || cell.IsEmpty())
                    continue;
                TileVO cellType = cell.Type;
                if (cell.LuckyNumber <= 0 || cellType.Number != cell.LuckyNumber) 
                    continue;

                if (!cell.LuckyNumberPlacingBonusGived) 
                {
                    cell.LuckyNumberPlacingBonusGived = true;
                    luckyPlaced = true;
                }

                LuckyNumberCellPlaced.Dispatch(LuckyNumberCell, cellType);
            }
            // A match that used the lucky number consumes it: the cell is reset, the lucky level
            // rises by one and that new level feeds the luckyUsedLevel term.
            if (LuckyNumberCell != null && vo.MatchResult.UsingLuckyNumber)
            {
                GridCellVO usedCell = LuckyNumberCell;
                LuckyNumberCell.LuckyNumber = 0;
                LuckyNumberCell.LuckyNumberPlacingBonusGived = false;
                LuckyNumberCell = null;
                IngameModel.LuckyNumberLevel++;
                luckyLevel = IngameModel.LuckyNumberLevel;
                LuckyNumberCellUsed.Dispatch(usedCell);
            }

            IngameStatsModel.DestroyedTileCount += vo.DestroyedTiles.Count;
            IngameStatsModel.LuckyNumberLevel = IngameModel.LuckyNumberLevel;
            IngameStatsModel.GeneratedJokerCount += vo.NewTiles.Count;
            IngameStatsModel.UnfreezedTileCount += vo.LevelDownTiles.Count;
            // Keyed by match size: a 5-tile match adds one to entry 5, creating it at 0 first.
            // Stats are updated before scoring, so they count even if evaluation fails.
            if (!IngameStatsModel.MultipleDestroyCounts.ContainsKey(destroyedCount))
                IngameStatsModel.MultipleDestroyCounts.Add(destroyedCount, 0);
            IngameStatsModel.MultipleDestroyCounts[destroyedCount]++;

            // Each constant is a lambda over these locals and vo, so the values read are the ones
            // in place when Evaluate runs.
            ExpressionParser expressionParser = new ExpressionParser();
            expressionParser.AddConst("level", () => IngameModel.Level);
            expressionParser.AddConst("isBooster", () => isBooster ? 1 : 0);
            expressionParser.AddConst("notBooster", () => notBooster ? 1 : 0);
            expressionParser.AddConst("matched", () => vo.MatchResult.Matches.Count);
            expressionParser.AddConst("destroyed", () => vo.DestroyedTiles.Count);
            expressionParser.AddConst("unfreezed", () => vo.LevelDownTiles.Count);
            expressionParser.AddConst("newTiles", () => vo.NewTiles.Count);
            expressionParser.AddConst("luckyUsedLevel", () => luckyLevel);
            expressionParser.AddConst("luckyPlaced", () => luckyPlaced?1:0);

            // Empty remote values fall back to the built-in expressions and the x{0} label below.
            string expressionText = FirebaseRemoteConfig.GetValue(RemoteConfig.Scoring.CalculationExpression).StringValue;
            string bonusExpressionText = FirebaseRemoteConfig.GetValue(RemoteConfig.Scoring.BonusOnlyCalculationExpression).StringValue;
            string bonusShowString = FirebaseRemoteConfig.GetValue(RemoteConfig.Scoring.BonusShowString).StringValue;

            // With the default and level 3, 5 matched, no booster, no unfreezes, no new tiles and
            // no lucky terms: (3*5) * max(1, (5-4)*2*1) = 15 * 2 = 30.
            if (string.IsNullOrEmpty(expressionText))
                expressionText = "((level * matched) * max(1, ((matched - 4) * 2) * notBooster)) + (unfreezed * 25) + (newTiles * 30 * notBooster) + ( level * luckyPlaced * 10) + (min(100, luckyUsedLevel) * 25 * notBooster)";
            if (string.IsNullOrEmpty(bonusExpressionText))
                bonusExpressionText = "max(1, (2 ^ (destroyed - 4) * notBooster))";
            if (string.IsNullOrEmpty(bonusShowString))
                bonusShowString = "x{0}";

            int calculatedScore = 0;
            // Any evaluation error scores 0 instead of failing the match; a fractional result is
            // cast to int.
            try {
                calculatedScore = (int)expressionParser.Evaluate(expressionText);
            }catch(System.Exception) {
                calculatedScore = 0;
            }

            int bonusMultipayler = 0;
            try {
                bonusMultipayler = (int)expressionParser.Evaluate(bonusExpressionText);
            }catch(System.Exception) {
                bonusMultipayler = 0;
            }

            // Multipliers of 1 or less count as no bonus, so no BonusString is set.
            if (bonusMultipayler <= 1)
                bonusMultipayler = 0;

            ScoreVO res = new ScoreVO();

            if (bonusMultipayler > 1)
                res.BonusString = string.Format(bonusShowString, bonusMultipayler);

            res.Score = calculatedScore;
            res.ScoreWithoutBonus = calculatedScore - bonusMultipayler;


            // Booster matches earn no diamonds, and only match sizes 5 to 9 have a remote-config
            // reward; other sizes add none.
            if (vo.MatchResult.Tile.Type != TileType.Booster)
                switch (vo.MatchResult.Matches.Count) {
                    case 5:
                        res.Diamonds += FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(RemoteConfig.Matches.Reward5));
                        break;
                    case 6:
                        res.Diamonds += FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(RemoteConfig.Matches.Reward6));
                        break;
                    case 7:
                        res.Diamonds += FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(RemoteConfig.Matches.Reward7));
                        break;
                    case 8:
                        res.Diamonds += FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(RemoteConfig.Matches.Reward8));
                        break;
                    case 9:
                        res.Diamonds += FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(RemoteConfig.Matches.Reward9));
                        break;
                }

            return res;
        }

        public void Reset()
        {
            // With the queue null, the next GenerateNextTiles call draws a fresh one.
            NextTiles = null;
        }

        public override string ToString()
        {
            // Lists the queue inside rich-text bold and size tags and trims the trailing ", "; two
            // tiles give a newline then [A, B] with each in tags, and a null or empty queue gives
            // an empty string.
            string res = string.Empty;
            if (NextTiles != null)
                for (int i = 0; i < NextTiles.Length; i++)
                {
                    res += string.Format("<b><size=30>{0}</size></b>, ", NextTiles[i]);
                }
            if (res.Length > 0)
                res = "\n[" + res.Substring(0, res.Length - 2) + "]";
            return res;
        }

        public void LoadData(SuperRummyServiceSaveVO data)
        {
            // Wipes the lucky marks from the current cell first so it keeps no number after the
            // load.
            if (LuckyNumberCell != null)
            {
                LuckyNumberCell.LuckyNumber = 0;
                LuckyNumberCell.LuckyNumberPlacingBonusGived = false;
                LuckyNumberCell = null;
            }

            // During SaveGameService.Load the LoadedGame flag is already true, so this assignment
            // generates no tiles.
            NextTileCount = data.NextTileCount;
            NextTiles = data.NextTiles;
            // Resolves the live grid cell at the saved position and copies the saved lucky state
            // onto it, which needs GridModel to hold the loaded grid already.
            LuckyNumberCell = data.LuckyNumberCell == null ? null : GridModel.GetCell(data.LuckyNumberCell.Position);
            if (LuckyNumberCell != null && data.LuckyNumberCell != null)
                LuckyNumberCell.Update(data.LuckyNumberCell);
            // Announces the restored queue and lucky cell so listeners can show them.
            if (NextTiles != null && NextTiles.Length > 0)
                NextTilesGenerated.Dispatch(NextTiles);
            if (LuckyNumberCell != null)
                LuckyNumberCellSelected.Dispatch(LuckyNumberCell);
        }

        public SuperRummyServiceSaveVO GetData()
        {
            // Stores Clone() results, with null for used entries, instead of the live queue array;
            // a null queue saves as an empty array.
            var nextTiles = new TileVO[NextTiles != null ? NextTiles.Length : 0];
            if (NextTiles != null)
                for (int i = 0; i < nextTiles.Length; i++)
                    nextTiles[i] = NextTiles[i] == null ? null : NextTiles[i].Clone();
            return new SuperRummyServiceSaveVO()
            {
                NextTileCount = NextTileCount,
                NextTiles = nextTiles,
                LuckyNumberCell = LuckyNumberCell != null ? LuckyNumberCell.Clone() : null
            };
        }
    }
}
