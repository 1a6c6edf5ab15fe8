/*
 * Works out which tiles match when a tile is placed on a grid cell, applies that match to the
 * grid, and suggests empty cells where a tile would match. Find scans the origin's row and column
 * for two kinds of line: one number in three distinct colors, and ascending same-color sequences,
 * with jokers filling slots. It also finds adjacent pairs of one color whose numbers share a last
 * digit, collects everything in one MatchResultVO and dispatches it. Apply takes that result,
 * lowers or clears matched tiles, grants extra moves and a joker for large matches, updates the
 * shared Queue and dispatches again. Hints runs the same private checks for every empty cell, with
 * the tile placed there only in a copy, then filters the candidates by persisted counters and
 * remote config. Booster tiles skip all of this and go to BoosterMatchService in both Find and
 * Apply.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Firebase.RemoteConfig;
using Assets.Main.Scripts;
using static Assets.Main.Scripts.FirebaseConstants;
using Assets.Main.Scripts.Services;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.SuperRummyService.Services
{
    public class MatchService : IMatchService
    {
        /// <summary>
        /// This property and the other [Inject] properties below are set by the StrangeIoC
        /// injector; nothing in this class assigns them.
        /// </summary>
        [Inject]
        public IGridModel GridModel { get; set; }

        [Inject]
        public ITileGeneratorService TileGeneratorService { get; set; }

        [Inject]
        public MatchResultSignal MatchResult { get; set; }

        [Inject]
        public MatchResultAppliedSignal MatchResultApplied { get; set; }

        [Inject]
        public FoundLastNumbersMatchSignal FoundLastNumbersMatch { get; set; }

        [Inject]
        public ITileBucketModel TileBucketModel { get; set; }

        [Inject]
        public IBoosterMatchService BoosterMatchService { get; set; }

        [Inject]
        public IPersistenceService PersistenceService { get; set; }

        [Inject]
        public ITutorialService TutorialService { get; set; }

        [Inject]
        public IIngameModel IngameModel { get; set; }

        /// <summary>
        /// Apply adds a cell here only after checking Contains, so it holds each cell once. A match
        /// of four or more resets it to the origin cell alone.
        /// </summary>
        private LinkedList<GridCellVO> _queue = new LinkedList<GridCellVO>();
        public LinkedList<GridCellVO> Queue { get { return _queue; } set { _queue = value; } }

        public MatchResultVO Find(TileVO tile, GridCellVO cell)
        {
            MatchResultVO result = new MatchResultVO { Origin = cell, Tile = tile };
            // A null tile still dispatches MatchResult, before any scan has run, so listeners get
            // a result with no matches.
            if (result.Tile == null)
            {
                MatchResult.Dispatch(result);
                return result;
            }
            // Boosters return the booster service's result, and this method dispatches nothing for
            // them.
            if (result.Tile.Type == TileType.Booster)
            {
                return BoosterMatchService.Find(result);
            }

            Debug.LogFormat("Find Matches: {0}", result.Origin.ToString());

            List<GridCellVO> numbersV = new List<GridCellVO>();
            List<GridCellVO> numbersH = new List<GridCellVO>();

            // Keeps the first run of two or more adjacent occupied cells in the origin's row. For
            // a row [A,_,B,C,D,_,E], A is dropped at the gap and B,C,D are kept when the scan
            // stops at the next gap. The run need not contain the origin, and a first run of
            // exactly two still stops the scan, which the check for three or more below then
            // rejects.
            for (int x = 0; x < GridModel.GetSize().X; x++)
            {
                GridCellVO cellH = GridModel.GetCell(x, result.Origin.Position.Y);
                if (cellH == null || cellH.IsEmpty())
                {
                    if (numbersH.Count < 2)
                    {
                        numbersH.Clear();
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                numbersH.Add(cellH);
            }
            // Same scan down the origin's column, in ascending y.
            for (int y = 0; y < GridModel.GetSize().Y; y++)
            {
                GridCellVO cellV = GridModel.GetCell(result.Origin.Position.X, y);
                if (cellV == null || cellV.IsEmpty())
                {
                    if (numbersV.Count < 2)
                    {
                        numbersV.Clear();
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                numbersV.Add(cellV);
            }

            List<GridCellVO> doublesVL = new List<GridCellVO>();
            List<GridCellVO> doublesHL = new List<GridCellVO>();
            // Collects the origin and its two neighbours on each axis, in ascending order. Null or
            // empty cells are skipped, so a gap leaves two cells two apart, which ControlDoubles
            // rejects.
            for (int x = -1; x <= 1; x++)
            {
                GridCellVO mirrorCell = GridModel.GetCell(result.Origin.Position.X + x, result.Origin.Position.Y);
                if (mirrorCell != null && !mirrorCell.IsEmpty())
                {
                    doublesHL.Add(mirrorCell);
                }
                mirrorCell = GridModel.GetCell(result.Origin.Position.X, result.Origin.Position.Y + x);
                if (mirrorCell != null && !mirrorCell.IsEmpty())
                {
                    doublesVL.Add(mirrorCell);
                }
            }

            // Both directions add to the same Matches list; a cell found in both is kept once
            // because every add first removes it.
            if (numbersV.Count >= 3)
            {
                ControlNumbers(result, numbersV);
            }
            if (numbersH.Count >= 3)
            {
                ControlNumbers(result, numbersH);
            }
            // Sequences count only as three or more tiles. This clear runs before the pair checks,
            // so a pair can still match on its own.
            if (result.Matches.Count < 3)
            {
                result.Matches.Clear();
            }

            if (doublesVL.Count >= 2)
            {
                ControlDoubles(result, doublesVL);
            }
            if (doublesHL.Count >= 2)
            {
                ControlDoubles(result, doublesHL);
            }

            // For four or more tiles the origin drops to level 0, so Apply clears it if it is
            // among the matches. OriginDestroyed records that it had levels: an origin at Level 2
            // sets it to true, at Level 0 to false.
            if (result.Matches.Count >= 4)
            {
                TileVO tileOrig = result.Origin.Type;
                result.OriginDestroyed = tileOrig.Level > 0;
                tileOrig.Level = 0;
            }

            // Sets UsingLuckyNumber if any matched cell at level 0 holds a tile whose Number
            // equals that cell's positive LuckyNumber. The first such cell ends the search.
            for (int i = 0; i < result.Matches.Count; i++)
            {
                GridCellVO matchedCell = result.Matches[i];
                if (matchedCell.LuckyNumber > 0 && !matchedCell.IsEmpty())
                {
                    TileVO matchedTile = matchedCell.Type;
                    if (matchedTile != null && matchedTile.Level == 0 && matchedTile.Number == matchedCell.LuckyNumber)
                    {
                        result.UsingLuckyNumber = true;
                        break;
                    }
                }
            }

            // Dispatched only after every flag on the result is set, so listeners see the final
            // state.
            MatchResult.Dispatch(result);

            return result;
        }

        /// <summary>
        /// Checks run forward, then on the list reversed in place, so a sequence that descends in
        /// grid order is found as ascending and groups are tried from the other end. JokerColor
        /// ends with the value from the last, reversed pass.
        /// </summary>
        private void ControlNumbers(MatchResultVO result, List<GridCellVO> cells)
        {
            ControlSameNumbers(result, cells);
            ControlOrderedNumbers(result, cells);
            cells.Reverse();
            ControlSameNumbers(result, cells);
            ControlOrderedNumbers(result, cells);
        }

        /// <summary>
        /// Compares each non-joker cell with the previous counted one. Two cells at most one step
        /// apart with the same color and the same Number % 10 are both matched. For example, red 7
        /// and red 17 match because 7 % 10 == 17 % 10.
        /// </summary>
        private void ControlDoubles(MatchResultVO result, List<GridCellVO> cells)
        {
            GridCellVO comparer = null;
            for (int i = 0; i < cells.Count; i++)
            {
                GridCellVO cell = cells[i];
                // An empty or null entry breaks the chain, so the next cell starts a new
                // comparison.
                if (cell == null || cell.IsEmpty())
                {
                    comparer = null;
                    continue;
                }
                TileVO tile = cell.Type;
                // A joker is passed over without becoming the comparer. The tiles on either side
                // are then compared, but they are two apart, so the distance check rejects them.
                if (tile.IsJoker())
                {
                    continue;
                }
                if (comparer == null)
                {
                    comparer = cell;
                }
                else
                {
                    GridPositionVO pos = cell.Position - comparer.Position;
                    if (Mathf.Abs(pos.X) > 1 || Mathf.Abs(pos.Y) > 1)
                    {
                        comparer = cell;
                        continue;
                    }
                    if (cell.Type.Color == comparer.Type.Color && cell.Type.Number % 10 == comparer.Type.Number % 10)
                    {
                        // Equal remainders with different numbers, such as 7 and 17, also raise
                        // FoundLastNumber. A pair of equal numbers matches without it.
                        if (cell.Type.Number != comparer.Type.Number)
                        {
                            result.FoundLastNumber = true;
                        }
                        // Remove-then-add keeps each cell once in Matches and moves it to the end.
                        result.Matches.Remove(comparer);
                        result.Matches.Add(comparer);
                        result.Matches.Remove(cell);
                        result.Matches.Add(cell);
                    }
                    comparer = cell;
                }
            }
        }

        /// <summary>
        /// Finds the first run of equal numbers, with jokers counting as any number. A number of 0
        /// means no number is set yet. For [5,5,J,5,8] the count reaches 4 before 8 ends the loop.
        /// For [3,5,5,5] the 5 restarts the run at index 1, and it ends with 3 matches. A restart
        /// counts only the new tile, not any jokers just before it.
        /// </summary>
        private void ControlSameNumbers(MatchResultVO result, List<GridCellVO> cells)
        {
            int matches = 0;
            int matchesInitialPos = 0;
            int number = 0;
            for (int i = 0; i < cells.Count; i++)
            {
                TileVO tile = cells[i].Type;
                if (tile.Number == number)
                {
                    matches++;
                    continue;
                }
                if (tile.IsJoker())
                {
                    matches++;
                    continue;
                }
                if (number == 0)
                {
                    number = tile.Number;
                    matches++;
                    continue;
                }
                if (matches < 3)
                {
                    number = tile.Number;
                    matches = 1;
                    matchesInitialPos = i;
                    continue;
                }
                break;
            }

            // The last argument is the number of three-tile windows to try. Zero still runs once
            // because ControlThree uses do-while, so 4 tiles check windows at offsets 0 and 1, and
            // 5 tiles check three windows. Runs of six or more are not checked.
            if (matches == 3)
            {
                ControlThree(result, matchesInitialPos, cells, 0);
            }
            else if (matches == 4)
            {
                ControlThree(result, matchesInitialPos, cells, 2);
            }
            else if (matches == 5)
            {
                ControlThree(result, matchesInitialPos, cells, 3);
            }
        }

        /// <summary>
        /// Each window of three cells from initial+step matches only if it yields three colors. The
        /// color list is cleared between windows.
        /// </summary>
        private void ControlThree(MatchResultVO result, int initial, List<GridCellVO> cells, int loop)
        {
            List<TileColor> colors = new List<TileColor>();
            int step = 0;
            do
            {
                for (int i = initial + step; i < initial + step + 3; i++)
                {
                    TileVO tile = cells[i].Type;
                    if (!colors.Contains(tile.Color))
                    {
                        colors.Add(tile.Color);
                        continue;
                    }
                    // A repeated color still counts when the tile passes IsJoker(TileColor.None),
                    // so such a joker can fill the third slot.
                    if (tile.IsJoker(TileColor.None))
                    {
                        colors.Add(tile.Color);
                    }
                }
                if (colors.Count == 3)
                {
                    for (int i = initial + step; i < initial + step + 3; i++)
                    {
                        result.Matches.Remove(cells[i]);
                        result.Matches.Add(cells[i]);
                    }
                    // Set whenever any window matches, in either pass of ControlNumbers.
                    result.JokerRandom = true;
                }
                colors.Clear();
                step++;
            } while (step < loop);
        }

        /// <summary>
        /// ordinal is the number the latest counted tile stands for, or -1 until a numbered tile
        /// anchors the run. color is the run's color, None until one is seen. The first run
        /// reaching three ends the scan at the next break. Otherwise the last partial run is kept
        /// and not matched. For example, red 3, a colorless joker, then red 5 gives ordinals 3, 4
        /// and 5 and three matches.
        /// </summary>
        private void ControlOrderedNumbers(MatchResultVO result, List<GridCellVO> cells)
        {
            int matches = 0;
            int initialPos = 0;
            int ordinal = -1;
            TileColor color = TileColor.None;
            for (int i = 0; i < cells.Count; i++)
            {
                TileVO tile = cells[i].Type;
                TileVO prevTile = i > 0 ? cells[i - 1].Type : null;
                // A colorless joker fits any sequence: it extends the count and, once anchored,
                // takes the next number.
                if (tile.IsJoker(TileColor.None))
                {
                    if (ordinal != -1)
                    {
                        ordinal++;
                    }
                    matches++;
                    continue;
                }
                // A colored joker sets the run color if none is set, or extends a run of its own
                // color.
                if (tile.IsJoker())
                {
                    if (color == TileColor.None)
                    {
                        color = tile.Color;
                        matches++;
                        continue;
                    }
                    if (tile.Color == color)
                    {
                        ordinal++;
                        matches++;
                        continue;
                    }
                    // A joker of another color restarts a short run, keeping the previous cell
                    // when that one is a joker that fits the new color.
                    if (matches < 3)
                    {
                        color = tile.Color;
                        ordinal = -1;
                        if (prevTile != null && (prevTile.IsJoker(TileColor.None) || prevTile.IsJoker(tile.Color)))
                        {
                            matches = 2;
                            initialPos = i - 1;
                        }
                        else
                        {
                            matches = 1;
                            initialPos = i;
                        }
                    }
                    // Once three or more are counted, a joker of another color is skipped without
                    // ending the run or adding to it.
                    continue;
                }
                if (tile.Number == ordinal + 1 && tile.Color == color)
                {
                    ordinal++;
                    matches++;
                    continue;
                }
                // The first numbered tile anchors ordinal. A 1 always starts a new run at its own
                // index, dropping jokers counted before it. Other numbers add to the count,
                // restarting it first when the color changes on a short run.
                if (ordinal == -1)
                {
                    ordinal = tile.Number;
                    if (color == TileColor.None)
                    {
                        color = tile.Color;
                        if (tile.Number == 1)
                        {
                            matches = 1;
                            initialPos = i;
                        }
                        else
                        {
                            matches++;
                        }
                    }
                    else if (color != tile.Color)
                    {
                        if (matches < 3)
                        {
                            color = tile.Color;
                            if (prevTile != null && (prevTile.IsJoker(TileColor.None) || prevTile.IsJoker(tile.Color)))
                            {
                                matches = 2;
                                initialPos = i - 1;
                            }
                            else
                            {
                                matches = 1;
                                initialPos = i;
                            }
                        }
                    }
                    else if (tile.Number == 1)
                    {
                        matches = 1;
                        initialPos = i;
                    }
                    else
                    {
                        matches++;
                    }
                    continue;
                }
                // A tile that breaks the sequence restarts a short run from itself. The previous
                // cell joins it only if that cell is a fitting joker and the tile is not a 1.
                if (matches < 3)
                {
                    ordinal = tile.Number;
                    color = tile.Color;
                    if (prevTile != null && (prevTile.IsJoker(TileColor.None) || prevTile.IsJoker(tile.Color)))
                    {
                        if (tile.Number != 1)
                        {
                            matches = 2;
                            initialPos = i - 1;
                        }
                        else
                        {
                            matches = 1;
                            initialPos = i;
                        }
                    }
                    else
                    {
                        matches = 1;
                        initialPos = i;
                    }
                    continue;
                }
                // A break after three or more ends the scan, so only the first complete run is
                // matched.
                break;
            }

            if (matches >= 3)
            {
                for (int i = initialPos; i < initialPos + matches; i++)
                {
                    result.Matches.Remove(cells[i]);
                    result.Matches.Add(cells[i]);
                }
                // When the run is the first three cells of a five-cell line and cell 2 is a joker,
                // cells 2–4 are checked again as a second run, so the joker can count on both
                // sides.
                TileVO tile = cells[2] != null ? cells[2].Type : null;
                if (matches == 3 && initialPos == 0 && tile != null && tile.IsJoker() && cells.Count == 5)
                {
                    ControlOrderedNumbers(result, new List<GridCellVO> { cells[2], cells[3], cells[4] });
                }
            }
            // Written on every call, even with no match, and after the recursive call, so the
            // outer call's color is the one kept.
            result.JokerColor = color;
        }

        /// <summary>
        /// Matched tiles above level 0 lose one level and, but for the origin, are queued. Tiles at
        /// level 0 are removed by setting Type to null. A match of four or more grants bonus moves:
        /// 1 for four or five tiles, 2 for six or more. It also puts a colorless joker at the origin
        /// and resets the queue to that cell alone.
        /// </summary>
        public MatchApplyResultVO Apply(MatchResultVO matchResult)
        {
            var result = new MatchApplyResultVO { MatchResult = matchResult };

            // Tile is checked for null because Find returns a result with no tile when called with
            // none.
            if (matchResult.Tile != null && matchResult.Tile.Type == TileType.Booster)
            {
                return BoosterMatchService.Apply(result);
            }

            // The origin is listed as levelled down when it had levels before Find cleared them.
            // If it is also in Matches, the loop takes it out of this list again and, at Level 0,
            // moves it to DestroyedTiles.
            if (matchResult.OriginDestroyed)
            {
                result.LevelDownTiles.Remove(matchResult.Origin);
                result.LevelDownTiles.Add(matchResult.Origin);
            }
            for (int i = 0; i < matchResult.Matches.Count; i++)
            {
                TileVO tile = matchResult.Matches[i].Type;
                if (tile == null)
                {
                    continue;
                }
                // Clearing both lists first keeps each cell in just one of them, matching its
                // state after this step.
                result.LevelDownTiles.Remove(matchResult.Matches[i]);
                result.DestroyedTiles.Remove(matchResult.Matches[i]);
                if (tile.Level > 0)
                {
                    tile.Level--;
                    result.LevelDownTiles.Add(matchResult.Matches[i]);
                    // The origin is not queued, as the branch for smaller matches below skips it.
                    if (!_queue.Contains(result.MatchResult.Matches[i]) &&
                        !matchResult.Matches[i].Position.Equals(matchResult.Origin.Position))
                    {
                        _queue.AddLast(result.MatchResult.Matches[i]);
                    }
                }
                else
                {
                    // Setting Type to null empties the cell on the grid.
                    matchResult.Matches[i].Type = null;
                    result.DestroyedTiles.Add(matchResult.Matches[i]);
                }
            }

            if (matchResult.Matches.Count >= 4)
            {
                if (matchResult.Matches.Count <= 5)
                {
                    IngameModel.MoveRightCount++;
                }
                else
                {
                    IngameModel.MoveRightCount += 2;
                }
                // Runs after the loop, so the joker placed at the origin is not cleared by it.
                matchResult.Origin.Type = TileGeneratorService.GenerateJoker(TileColor.None);
                result.NewTiles.Add(matchResult.Origin);
                // Discards any cells queued by the loop above during this call.
                _queue.Clear();
                _queue.AddFirst(matchResult.Origin);
            }
            else
            {
                // Queues levelled-down cells other than the origin that the first loop has not
                // queued yet.
                for (int i = 0; i < result.LevelDownTiles.Count; i++)
                {
                    if (result.LevelDownTiles[i].Position.Equals(matchResult.Origin.Position))
                    {
                        continue;
                    }
                    if (!_queue.Contains(result.LevelDownTiles[i]))
                    {
                        _queue.AddLast(result.LevelDownTiles[i]);
                    }
                }
            }

            // MatchResultApplied always fires before FoundLastNumbersMatch, which fires only when
            // a pair of different numbers matched.
            MatchResultApplied.Dispatch(result);

            if (result.MatchResult.FoundLastNumber)
            {
                FoundLastNumbersMatch.Dispatch();
            }

            return result;
        }

        public HintVO[] Hints(TileVO tile, GridCellVO cell = default(GridCellVO))
        {
            // Returns null rather than an empty array for a missing tile, a booster, or a tutorial
            // step that forces the move.
            if (tile == null || tile.Type == TileType.Booster || TutorialService.IsStepForced())
            {
                return null;
            }
            bool showOnlyBest = FirebaseRemoteConfig.GetValue(RemoteConfig.Hints.ShowOnlyBest).BooleanValue;
            List<HintVO> hints = new List<HintVO>();

            // Stored counters, each defaulting to 0, that decide below which hint sizes are still
            // shown.
            GridPositionVO hint2 = new GridPositionVO
            {
                X = PersistenceService.GetInt("Hint2X", 0),
                Y = PersistenceService.GetInt("Hint2Y", 0)
            };
            GridPositionVO hint3 = new GridPositionVO
            {
                X = PersistenceService.GetInt("Hint3X", 0),
                Y = PersistenceService.GetInt("Hint3Y", 0)
            };
            GridPositionVO hint4 = new GridPositionVO
            {
                X = PersistenceService.GetInt("Hint4X", 0),
                Y = PersistenceService.GetInt("Hint4Y", 0)
            };
            GridPositionVO hint5 = new GridPositionVO
            {
                X = PersistenceService.GetInt("Hint5X", 0),
                Y = PersistenceService.GetInt("Hint5Y", 0)
            };

            // Tries every null or empty grid position in row order as a possible origin for the
            // tile.
            for (int y = 0; y < GridModel.GetSize().Y; y++)
            {
                for (int x = 0; x < GridModel.GetSize().X; x++)
                {
                    GridCellVO lCell = GridModel.GetCell(x, y);
                    if (lCell != null && !lCell.IsEmpty())
                    {
                        continue;
                    }
                    // When GetCell returns null a new cell is built. Otherwise the tile is set on
                    // the result of Clone(), not on the grid's own cell.
                    if (lCell == null)
                    {
                        lCell = new GridCellVO
                        {
                            Type = tile,
                            Position = new GridPositionVO { X = x, Y = y }
                        };
                    }
                    else
                    {
                        lCell = lCell.Clone();
                        lCell.Type = tile;
                    }

                    MatchResultVO result = new MatchResultVO { Origin = lCell, Tile = tile };

                    List<GridCellVO> numbersV = new List<GridCellVO>();
                    List<GridCellVO> numbersH = new List<GridCellVO>();
                    for (int ix = 0; ix < GridModel.GetSize().X; ix++)
                    {
                        GridPositionVO pos = new GridPositionVO { X = ix, Y = result.Origin.Position.Y };
                        GridCellVO cellH = GridModel.GetCell(pos.X, pos.Y);
                        // In each scan the trial cell stands in at the origin position, and the
                        // position of the cell argument reads as empty. Otherwise these repeat the
                        // row, column and neighbour scans of Find.
                        if (pos.Equals(result.Origin.Position))
                        {
                            cellH = lCell;
                        }
                        if (cell != null && pos.Equals(cell.Position))
                        {
                            cellH = null;
                        }
                        if (cellH == null || cellH.IsEmpty())
                        {
                            if (numbersH.Count < 2)
                            {
                                numbersH.Clear();
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }
                        numbersH.Add(cellH);
                    }
                    for (int iy = 0; iy < GridModel.GetSize().Y; iy++)
                    {
                        GridPositionVO pos = new GridPositionVO { X = result.Origin.Position.X, Y = iy };
                        GridCellVO cellV = GridModel.GetCell(pos.X, pos.Y);
                        if (pos.Equals(result.Origin.Position))
                        {
                            cellV = lCell;
                        }
                        if (cell != null && pos.Equals(cell.Position))
                        {
                            cellV = null;
                        }
                        if (cellV == null || cellV.IsEmpty())
                        {
                            if (numbersV.Count < 2)
                            {
                                numbersV.Clear();
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }
                        numbersV.Add(cellV);
                    }

                    List<GridCellVO> doublesVL = new List<GridCellVO>();
                    List<GridCellVO> doublesHL = new List<GridCellVO>();
                    for (int ix = -1; ix <= 1; ix++)
                    {
                        GridPositionVO pos = new GridPositionVO { X = result.Origin.Position.X + ix, Y = result.Origin.Position.Y };
                        GridCellVO mirrorCell = GridModel.GetCell(pos);
                        if (pos.Equals(result.Origin.Position))
                        {
                            mirrorCell = lCell;
                        }
                        if (cell != null && pos.Equals(cell.Position))
                        {
                            mirrorCell = null;
                        }
                        if (mirrorCell != null && !mirrorCell.IsEmpty())
                        {
                            doublesHL.Add(mirrorCell);
                        }

                        pos = new GridPositionVO { X = result.Origin.Position.X, Y = result.Origin.Position.Y + ix };
                        mirrorCell = GridModel.GetCell(pos);
                        if (pos.Equals(result.Origin.Position))
                        {
                            mirrorCell = lCell;
                        }
                        if (cell != null && pos.Equals(cell.Position))
                        {
                            mirrorCell = null;
                        }
                        if (mirrorCell != null && !mirrorCell.IsEmpty())
                        {
                            doublesVL.Add(mirrorCell);
                        }
                    }

                    // counts.X totals matches from horizontal lines and counts.Y from vertical
                    // ones. Each is measured as the growth of Matches, so a cell already matched
                    // by the other direction adds nothing.
                    int countAux = 0;
                    GridPositionVO counts = new GridPositionVO();
                    if (numbersV.Count >= 3)
                    {
                        countAux = result.Matches.Count;
                        ControlNumbers(result, numbersV);
                        countAux = result.Matches.Count - countAux;
                        // Sequences earn credit only when they add at least three new cells.
                        if (countAux >= 3)
                        {
                            counts.Y += countAux;
                        }
                    }
                    if (numbersH.Count >= 3)
                    {
                        countAux = result.Matches.Count;
                        ControlNumbers(result, numbersH);
                        countAux = result.Matches.Count - countAux;
                        if (countAux >= 3)
                        {
                            counts.X += countAux;
                        }
                    }
                    // As in Find, sequences below three are dropped along with their counts,
                    // before the pair checks.
                    if (result.Matches.Count < 3)
                    {
                        counts.X = 0;
                        counts.Y = 0;
                        result.Matches.Clear();
                    }

                    if (doublesVL.Count >= 2)
                    {
                        countAux = result.Matches.Count;
                        ControlDoubles(result, doublesVL);
                        countAux = result.Matches.Count - countAux;
                        // A pair earns credit when it adds at least two new cells.
                        if (countAux > 1)
                        {
                            counts.Y += countAux;
                        }
                    }
                    if (doublesHL.Count >= 2)
                    {
                        countAux = result.Matches.Count;
                        ControlDoubles(result, doublesHL);
                        countAux = result.Matches.Count - countAux;
                        if (countAux > 1)
                        {
                            counts.X += countAux;
                        }
                    }
                    // One matched cell or none gives no hint.
                    if (result.Matches.Count <= 1)
                    {
                        counts.X = 0;
                        counts.Y = 0;
                    }
                    else
                    {
                        // Each size is skipped based on the stored counters. A count of 2 is
                        // skipped once Hint2 reaches 2. A count of 4 is skipped once Hint4 reaches
                        // 3, or while Hint2 is below 2 and Hint3 below 3. Any matching size on
                        // either axis skips the whole position.
                        if (counts.X == 2 && hint2.X >= 2)
                        {
                            continue;
                        }
                        if (counts.X == 3 && hint3.X >= 3)
                        {
                            continue;
                        }
                        if (counts.X == 4 && (hint4.X >= 3 || (hint2.X < 2 && hint3.X < 3)))
                        {
                            continue;
                        }
                        if (counts.X == 5 && (hint5.X >= 3 || (hint2.X < 2 && hint3.X < 3 && hint4.X < 3)))
                        {
                            continue;
                        }
                        if (counts.Y == 2 && hint2.Y >= 2)
                        {
                            continue;
                        }
                        if (counts.Y == 3 && hint3.Y >= 3)
                        {
                            continue;
                        }
                        if (counts.Y == 4 && (hint4.Y >= 3 || (hint2.Y < 2 && hint3.Y < 3)))
                        {
                            continue;
                        }
                        if (counts.Y == 5 && (hint5.Y >= 3 || (hint2.Y < 2 && hint3.Y < 3 && hint4.Y < 3)))
                        {
                            continue;
                        }

                        // Cell is the grid's own cell at that position, not the trial copy.
                        HintVO hintVO = new HintVO
                        {
                            Counts = counts,
                            Cell = GridModel.GetCell(result.Origin.Position)
                        };
                        // Duplicates are decided by HintVO's equality.
                        if (!hints.Contains(hintVO))
                        {
                            hints.Add(hintVO);
                        }
                    }
                }
            }

            if (showOnlyBest)
            {
                // The minimum is made non-negative with Abs before comparing.
                int showOnlyBestMinimumValue = Mathf.Abs(FirebaseRemoteConfigHelper.IntValue(FirebaseRemoteConfig.GetValue(RemoteConfig.Hints.ShowOnlyBestMinimum)));
                List<HintVO> newHints = new List<HintVO>();
                for (int i = 0; i < hints.Count; i++)
                {
                    if (hints[i].Counts.X >= showOnlyBestMinimumValue || hints[i].Counts.Y >= showOnlyBestMinimumValue)
                    {
                        newHints.Add(hints[i]);
                    }
                }
                // If no hint reaches the minimum, the full list is kept.
                if (newHints.Count > 0)
                {
                    hints.Clear();
                    hints.AddRange(newHints);
                }
            }

            // Returns an empty array, not null, when no position qualifies.
            return hints.ToArray();
        }
    }
}
