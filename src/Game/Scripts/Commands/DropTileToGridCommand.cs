using Assets.Core.AudioService.Signals;
using Assets.Game.Scripts.Signals;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

namespace Assets.Game.Scripts.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class DropTileToGridCommand : Command
    {
        [Inject]
        public TileView Tile { get; set; }
        [Inject]
        public GridTileView Cell { get; set; }

        [Inject]
        public IGridModel GridModel { get; set; }
        [Inject]
        public IIngameModel IngameModel { get; set; }
        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }

        [Inject]
        public TileDroppedToGridSignal TileDroppedToGrid { get; set; }
        [Inject]
        public TileDropFailedSignal TileDropFailed { get; set; }
        [Inject]
        public BoosterUsedSignal BoosterUsed { get; set; }
        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        /// <summary>
        /// A bomb or TNT is not put in the cell: it is used where it has a tile to hit, and the match
        /// search reads its row, column or the whole grid from the target cell. Any other tile needs
        /// an empty cell; one taken from the grid spends a move right, one from the tray its slot, and
        /// a joker booster is bought.
        /// </summary>
        public override void Execute()
        {
            var tile = Tile.Tile;

            if (tile.Type == TileType.Booster)
            {
                if (!HasTarget(tile.BoosterType))
                {
                    TileDropFailed.Dispatch(Tile);
                    return;
                }

                BoosterUsed.Dispatch(tile.BoosterType);
                TileDroppedToGrid.Dispatch(Tile, Cell);
                Object.Destroy(Tile.gameObject);
                return;
            }

            var fromGrid = Tile.Cell != null && !Tile.Cell.IsEmpty();
            if (!Cell.Cell.IsEmpty() || (fromGrid && IngameModel.MoveRightCount <= 0))
            {
                TileDropFailed.Dispatch(Tile);
                return;
            }

            if (fromGrid)
            {
                var oldCell = Tile.CellView;
                Tile.Cell.Type = null;
                oldCell.Tile = null;
                oldCell.OnTilePlaced.Dispatch(null);
                IngameModel.MoveRightCount--;
            }
            else if (tile.BoosterType == BoosterType.Joker)
            {
                BoosterUsed.Dispatch(BoosterType.Joker);
            }
            else
            {
                SuperRummyService.UseNextTile(TileDropTarget.Grid, tile);
            }

            PutTileInCell();
            PlayAudio.Dispatch(GameSounds.Instance.TileDrop, 1f);
            Cell.OnTilePlaced.Dispatch(Tile);
            TileDroppedToGrid.Dispatch(Tile, Cell);
        }

        private bool HasTarget(BoosterType booster)
        {
            switch (booster)
            {
                case BoosterType.HorizontalBomb:
                    return GridModel.HasFilledCellInRow(Cell.Cell.Position.Y);
                case BoosterType.VerticalBomb:
                    return GridModel.HasFilledCellInColumn(Cell.Cell.Position.X);
                default:
                    return GridModel.HasFilledCell();
            }
        }

        /// <summary>
        /// Model and view as GridViewMediator.PutTileInCell does, but with the dropped view itself.
        /// </summary>
        private void PutTileInCell()
        {
            var grid = Object.FindObjectOfType<GridView>();
            var position = Cell.transform.position + new Vector3(grid.TileSpacingAdd.x, grid.TileSpacingAdd.y);

            Cell.Cell.Type = Tile.Tile;
            Cell.Tile = Tile;
            Tile.Cell = Cell.Cell;
            Tile.CellView = Cell;

            Tile.transform.DOKill();
            Tile.transform.SetParent(GridModel.TileContainer, true);
            Tile.transform.position = position;
            Tile.DefaultPosition = position;

            var sortingGroup = Tile.GetComponent<SortingGroup>();
            sortingGroup.sortingLayerName = "TileInGrid";
            sortingGroup.sortingOrder = 0;
        }
    }
}
