/*
 * Keeps the tray of upcoming tiles in step with game signals. NextTilesGenerated destroys the old
 * TileViews and builds one per non-empty TileVO. UpdateTileContainerPositions stores slot
 * positions, publishes their count to NextTileCount and moves the existing tiles. NextTileUsed
 * drops the used view, and tutorial highlights switch each tile's Mask. _positions and _tiles
 * share slot indices, and either signal may come first: tiles built without positions wait at
 * (0,-8) until the first positions arrive and animate them into place.
 */
using Assets.Core.AudioService.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.Game.Scripts.Controler;
using Assets.Game.Scripts.Services;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.Utils;
using DG.Tweening;
using UnityEngine;
using Assets.Game.Scripts.Signals;

namespace Assets.Game.Scripts.Views
{
    internal class TileContainerViewMediator : Mediator
    {
        [Inject(ContextKeys.CONTEXT)]
        public IContext CurrentContext { get; set; }

        [Inject]
        public TileContainerView View { get; set; }

        [Inject]
        public NextTilesGeneratedSignal NextTilesGenerated { get; set; }

        [Inject]
        public NextTileUsedSignal NextTileUsed { get; set; }

        [Inject]
        public ISuperRummyService SuperRummyService { get; set; }

        [Inject]
        public ITutorialService TutorialService { get; set; }

        [Inject]
        public UpdateTileContainerPositionsSignal UpdateTileContainerPositions { get; set; }
        
        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        [Inject]
        public TutorialHighlightSignal TutorialHighlight { get; set; }
        
        [Inject]
        public CheckGameFlowSignal CheckGameFlow { get; set; }

        private Vector2[] _positions;
        private TileView[] _tiles;

        public override void OnRegister()
        {
            NextTilesGenerated.AddListener(OnNextTilesGenerated);
            NextTileUsed.AddListener(OnNextTileUsed);
            TutorialHighlight.AddListener(OnTutorialHighlight);
            UpdateTileContainerPositions.AddListener(OnUpdateTileContainerPositions);
            OnTutorialHighlight(TutorialService.GetCurrentHighlights());
        }
        
        /// <summary>
        /// Every tracked Mask is switched off first, so highlights from an earlier step never
        /// linger; an empty or null list leaves them all off.
        /// </summary>
        private void OnTutorialHighlight(GridPositionVO[] positions)
        {
            if (_tiles == null || _tiles.Length == 0)
            {
                return;
            }

            for (int i = 0; i < _tiles.Length; i++)
            {
                // The gameObject check catches views Unity has already destroyed, which compare
                // equal to null; slots released by OnNextTileUsed are null and skipped.
                if (_tiles[i] == null || _tiles[i].gameObject == null)
                {
                    continue;
                }
                _tiles[i].Mask.SetActive(false);
            }

            if (positions == null || positions.Length == 0)
            {
                return;
            }

            for (int i = 0; i < positions.Length; i++)
            {
                GridPositionVO p = positions[i];
                // Only positions whose Y is -1 address the tray, with X as the slot index: with
                // three tiles, (2,-1) masks tile 2, while (1,0) and (5,-1) are ignored.
                if (p.Y != -1 || p.X < 0 || p.X >= _tiles.Length || _tiles[p.X] == null)
                {
                    continue;
                }
                
                _tiles[p.X].Mask.SetActive(true);
            }
        }

        private void OnUpdateTileContainerPositions(Vector2[] positions)
        {
            if (positions == null || positions.Length == 0)
            {
                return;
            }

            // True only on the first non-empty update, since _positions starts null; later updates
            // snap tiles into place without a tween.
            bool dropping = (this._positions == null || this._positions.Length == 0);
            this._positions = positions;
            // The slot count is published even when no tiles exist yet.
            this.SuperRummyService.NextTileCount = this._positions.Length;

            if (_tiles == null || _tiles.Length <= 0)
            {
                // Without tiles, the highlight refresh and flow check below are skipped as well.
                return;
            }

            // Extra positions beyond the tile count are skipped; tiles beyond the position count
            // keep their earlier placement.
            for (int i = 0; i < positions.Length; i++)
            {
                if (i >= _tiles.Length || _tiles[i] == null || _tiles[i].gameObject == null)
                {
                    continue;
                }

                // On the first update, slot 1 at (3,4) starts at (3,2), then rises to (3,4) over
                // 0.5s after a 0.1s delay, so the tiles arrive one after another.
                _tiles[i].transform.position = positions[i] - (dropping ? new Vector2(0, 2) : new Vector2(0, 0));
                _tiles[i].DefaultPosition = positions[i];
                
                if (dropping)
                {
                    _tiles[i].transform.DOMove(positions[i], 0.5f).SetEase(Ease.OutBack).SetDelay(i * 0.1f);
                }
            }

            // Highlights are reapplied so they match the tiles now in place.
            OnTutorialHighlight(TutorialService.GetCurrentHighlights());

            // While the tutorial forces a step, the game-flow check is held back.
            if (!TutorialService.IsStepForced())
            {
                CheckGameFlow.Dispatch();
            }
        }

        private void OnNextTilesGenerated(TileVO[] tiles)
        {
            // When the service reports no next tile, the current tray and its views are kept
            // untouched.
            if (!SuperRummyService.HasNextTile())
            {
                return;
            }
            
            ClearTiles();
            
            // The array matches the incoming length, so null or empty entries leave null slots and
            // indices stay aligned with _positions.
            this._tiles = new TileView[tiles.Length];
            for (int i = 0; i < tiles.Length; i++)
            {
                if (tiles[i] == null || tiles[i].IsEmpty())
                {
                    continue;
                }

                // (0,-6) is the fallback when no slot position is known yet;
                // OnUpdateTileContainerPositions later moves the tile to its slot.
                Vector2 pos = (this._positions != null && this._positions.Length > i) ? this._positions[i] : new Vector2(0, -6);
                GameObject tileObject = GameObject.Instantiate(View.TilePrefab);
                // With worldPositionStays false the prefab keeps its local setup; its world
                // position is then set explicitly.
                tileObject.transform.SetParent(this.gameObject.transform, false);
                tileObject.transform.position = pos - new Vector2(0, 2);
                TileView tileView = tileObject.GetComponent<TileView>();
                tileView.DefaultPosition = pos;
                // Assigning Tile runs UpdateVisuals, which also renames the GameObject.
                tileView.Tile = tiles[i];
                this._tiles[i] = tileView;

                // A tile is animated only when its real slot is known; otherwise it stays at
                // (0,-8) until positions arrive.
                if (this._positions != null && this._positions.Length > i)
                {
                    tileView.transform.DOMove(pos, 0.5f).SetEase(Ease.OutBack).SetDelay(i * 0.1f);
                }
            }

            OnTutorialHighlight(TutorialService.GetCurrentHighlights());
            // The sound plays whenever the tray is rebuilt, even if every entry was empty.
            PlayAudio.Dispatch(GameSounds.Instance.NewTiles, 1f);
        }

        private void OnNextTileUsed(TileDropTarget target, TileVO tile)
        {
            Debug.Log("Next Tile Used: " + tile);
            // Only the view holding this very tile is released, so an equal tile left in the tray
            // stays tracked. The view is not destroyed here; only the reference is dropped, so
            // ClearTiles will not destroy it later.
            for (int i = 0; i < _tiles.Length; i++)
            {
                if (_tiles[i] == null || _tiles[i].gameObject == null || !ReferenceEquals(_tiles[i].Tile, tile))
                {
                    continue;
                }
                // The mask is cleared before release, because once the slot is null
                // OnTutorialHighlight can no longer reach this view.
                _tiles[i].Mask.SetActive(false);
                _tiles[i] = null;
            }
        }

        /// <summary>
        /// Destroys every view still tracked and forgets the array; released views are not in it
        /// and survive.
        /// </summary>
        private void ClearTiles()
        {
            if (this._tiles == null || this._tiles.Length == 0)
            {
                return;
            }

            for (int i = 0; i < _tiles.Length; i++)
            {
                if (_tiles[i] == null || _tiles[i].gameObject == null)
                {
                    continue;
                }

                GameObject.Destroy(_tiles[i].gameObject);
            }

            // Null rather than an empty array, which the other handlers both treat as an empty
            // tray.
            this._tiles = null;
        }

        public override void OnRemove()
        {
            // Removes the four listeners added in OnRegister; tile views that already exist are
            // left in place.
            NextTilesGenerated.RemoveListener(OnNextTilesGenerated);
            NextTileUsed.RemoveListener(OnNextTileUsed);
            TutorialHighlight.RemoveListener(OnTutorialHighlight);
            UpdateTileContainerPositions.RemoveListener(OnUpdateTileContainerPositions);
        }
    }
}
