/*
 * Resolves booster tile activations on the grid in two steps. Find gathers the non-empty cells a
 * booster hits (its row, its column or the whole grid), flags whether a lucky number was hit and
 * dispatches MatchResultSignal. Apply then levels down or destroys each hit tile, puts levelled
 * tiles into the match service queue and dispatches MatchResultAppliedSignal. Both methods change
 * and return the same VO they receive.
 */
using UnityEngine;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Game.Scripts.SuperRummyService.Services
{
    public class BoosterMatchService : IBoosterMatchService
    {
        [Inject]
        public IGridModel GridModel { get; set; }

        [Inject]
        public IMatchService MatchService { get; set; }

        [Inject]
        public MatchResultSignal MatchResult { get; set; }

        [Inject]
        public MatchResultAppliedSignal MatchResultApplied { get; set; }

        [Inject]
        public ITileBucketModel TileBucketModel { get; set; }

        public MatchResultVO Find(MatchResultVO result)
        {
            // The incoming origin is replaced with the grid's own cell at that position, so the
            // row and column searches below start from the grid's cell.
            result.Origin = GridModel.GetCell(result.Origin.Position);
            Debug.LogFormat("Find Booster Matches: {0}, {1}", result.Tile.BoosterType, result.Origin.ToString());
            // Booster types not listed here add no matches, so Matches stays as it was passed in.
            switch (result.Tile.BoosterType)
            {
                case BoosterType.HorizontalBomb:
                    FindHorizontalBombMatches(result);
                    break;
                case BoosterType.VerticalBomb:
                    FindVerticalBombMatches(result);
                    break;
                case BoosterType.Tnt:
                    FindTntMatches(result);
                    break;
            }

            for (int i = 0; i < result.Matches.Count; i++)
            {
                GridCellVO cell = result.Matches[i];
                // A lucky hit needs a lucky number above zero, a tile present at level 0 and that
                // tile's number equal to the lucky number; the first such cell is enough to set
                // the flag.
                if (cell.LuckyNumber > 0 && !cell.IsEmpty() && cell.Type.Level == 0 && cell.Type.Number == cell.LuckyNumber)
                {
                    result.UsingLuckyNumber = true;
                    break;
                }
            }
            MatchResult.Dispatch(result);

            return result;
        }

        public MatchApplyResultVO Apply(MatchApplyResultVO result)
        {
            for (int i = 0; i < result.MatchResult.Matches.Count; i++)
            {
                TileVO tile = result.MatchResult.Matches[i].Type;
                if (tile == null)
                    continue;

                // Removing the cell first keeps it listed at most once in LevelDownTiles when it
                // is hit again.
                result.LevelDownTiles.Remove(result.MatchResult.Matches[i]);

                // A tile at level 2 drops to level 1 and stays on the grid; only a level 0 tile is
                // cleared and counted as destroyed.
                if (tile.Level > 0)
                {
                    tile.Level--;
                    result.LevelDownTiles.Add(result.MatchResult.Matches[i]);

                    // The Contains check keeps duplicate entries for this cell out of the queue.
                    if (!MatchService.Queue.Contains(result.MatchResult.Matches[i]))
                        MatchService.Queue.AddLast(result.MatchResult.Matches[i]);
                }
                else
                {
                    result.MatchResult.Matches[i].Type = null;
                    result.DestroyedTiles.Add(result.MatchResult.Matches[i]);
                }
            }

            MatchResultApplied.Dispatch(result);

            return result;
        }

        private void FindHorizontalBombMatches(MatchResultVO result)
        {
            GridPositionVO size = GridModel.GetSize();
            
            // Walks every column of the origin's row, skipping missing or empty cells.
            for (int i = 0; i < size.X; i++)
            {
                GridCellVO cell = GridModel.GetCell(i, result.Origin.Position.Y);
                if (cell == null || cell.IsEmpty())
                    continue;

                result.Matches.Add(cell);
            }
        }

        private void FindVerticalBombMatches(MatchResultVO result)
        {
            GridPositionVO size = GridModel.GetSize();
            
            // Walks every row of the origin's column, skipping missing or empty cells.
            for (int i = 0; i < size.Y; i++)
            {
                GridCellVO cell = GridModel.GetCell(result.Origin.Position.X, i);
                if (cell == null || cell.IsEmpty())
                    continue;

                result.Matches.Add(cell);
            }
        }

        private void FindTntMatches(MatchResultVO result)
        {
            GridPositionVO size = GridModel.GetSize();
            
            // Collects every non-empty cell on the grid, row by row.
            for (int i = 0; i < size.Y; i++)
            {
                for (int j = 0; j < size.X; j++)
                {
                    GridCellVO cell = GridModel.GetCell(j, i);
                    if (cell == null || cell.IsEmpty())
                        continue;

                    result.Matches.Add(cell);
                }
            }
        }
    }
}
