/*
 * Handles a tile dropped on the trash. It checks the trash rights, frees the tile's source, which
 * is either its grid cell or the next tile from SuperRummyService, and spends one right. It then
 * animates the tile into the trash and destroys it. The dropped and flow-check signals fire at
 * once, before the 0.3 second animation ends.
 */
using Assets.Core.AudioService.Signals;
using Assets.Game.Scripts.Signals;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using DG.Tweening;
using UnityEngine;

namespace Assets.Game.Scripts.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class DropTileToTrashCommand : Command
    {
        [Inject]
        public TileView Tile { get; set; }
        [Inject]
        public TrashView Trash { get; set; }

        [Inject]
        public IIngameModel IngameModel { get; set; }
        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }

        [Inject]
        public TileDropFailedSignal TileDropFailed { get; set; }
        [Inject]
        public TileDroppedToTrashSignal TileDroppedToTrash { get; set; }
        [Inject]
        public CheckGameFlowSignal CheckGameFlow { get; set; }
        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        /// <summary>
        /// Spends a trash right on a tile from the tray or the grid. The flow check then deals a new
        /// hand when this was the last tray tile, and gives the turn back.
        /// </summary>
        public override void Execute()
        {
            // With no rights left the drop is refused. Nothing changes except the TileDropFailed
            // dispatch.
            if (IngameModel.TrashRightCount <= 0)
            {
                TileDropFailed.Dispatch(Tile);
                return;
            }

            // A tile counts as coming from the grid only while its cell still holds a tile type.
            // Any other tile goes through UseNextTile.
            if (Tile.Cell != null && !Tile.Cell.IsEmpty())
            {
                var oldCell = Tile.CellView;
                Tile.Cell.Type = null;
                oldCell.Tile = null;
                // The old cell dispatches null, just as DropTileToGridCommand does when a tile
                // leaves its cell.
                oldCell.OnTilePlaced.Dispatch(null);
            }
            else
            {
                SuperRummyService.UseNextTile(TileDropTarget.Trash, Tile.Tile);
            }

            IngameModel.TrashRightCount--;
            PlayAudio.Dispatch(GameSounds.Instance.UseTrash, 1f);

            // The transform is captured so the completion callback can destroy its object once the
            // tween ends.
            var tile = Tile.transform;
            // Running tweens are killed first so an earlier tween on the tile cannot override the
            // move to the trash.
            tile.DOKill();
            tile.DOMove(Trash.transform.position, 0.3f);
            // The move and the scale run together for 0.3 seconds, and the object is destroyed
            // only when the scale tween completes.
            tile.DOScale(0f, 0.3f).OnComplete(() => Object.Destroy(tile.gameObject));

            // Both signals fire while the tile is still animating, not after it is destroyed.
            TileDroppedToTrash.Dispatch(Tile, Trash);
            CheckGameFlow.Dispatch();
        }
    }
}
