/*
 * Keeps a grid cell's lucky-number display in sync with the cell and the tile placed on it. On
 * registration it subscribes to the view's tile-placed and cell-changed events, then refreshes
 * once. A cell refresh shows or hides the lucky number and its multiplier label, then runs the
 * same tile check as a placement. That check enables the view's SortingGroup and moves the lucky
 * icons, unless the tile exactly matches the cell's lucky number.
 */
namespace Assets.Game.Scripts.Views
{
    using Assets.Core.LocalizationService.Services.Interfaces;
    using Assets.Game.Scripts.SuperRummyService.Enums;
    using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
    using Assets.StrangeIoC.scripts.strange.extensions.injector;
    using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
    using UnityEngine.Rendering;

    /// <summary>
    /// Defines the <see cref="GridTileViewMediator" />.
    /// </summary>
    internal class GridTileViewMediator : Mediator
    {
        [Inject]
        public GridTileView View { get; set; }

        [Inject]
        public ILocalizationService LocalizationService { get; set; }

        [Inject]
        public IIngameModel IngameModel { get; set; }

        public GridTileViewMediator()
        {
        }

        /// <inheritdoc/>
        public override void OnRegister()
        {
            View.OnTilePlaced.AddListener(OnTilePlaced);
            View.OnGridCellChanged.AddListener(OnGridCellChanged);
            // Runs the refresh right away so the view matches the cell's current state before any
            // event fires.
            OnGridCellChanged();
        }

        private void OnGridCellChanged()
        {
            if (View.Cell.LuckyNumber > 0)
            {
                View.LuckyNumberText.text = View.Cell.LuckyNumber.ToString();
                // The label is the level plus one, so level 2 shows "x3". Level 0 would give "x1",
                // which the next line hides.
                View.MultiplyText.text = LocalizationService._("x{0}", IngameModel.LuckyNumberLevel + 1);
                View.MultiplyText.gameObject.SetActive(IngameModel.LuckyNumberLevel > 0);
                View.EnableLuckyNumber();
            }
            else
            {
                View.DisableLuckyNumber();
            }

            // Re-checks the tile already on the cell, which may be null, so a cell change also
            // updates sorting and icon positions.
            this.OnTilePlaced(View.Tile);
        }

        private void OnTilePlaced(TileView tile)
        {
            if (View.Cell.LuckyNumber > 0)
            {
                // Inactive only for a level-0 Number tile equal to the lucky number. For lucky
                // number 7, a level-0 Number tile 7 gives false, and a tile 5 gives true.
                var active = tile == null ||
                             tile.Tile.Level > 0 ||
                             tile.Tile.Type != TileType.Number ||
                             View.Cell.LuckyNumber != tile.Tile.Number;
                View.GetComponent<SortingGroup>().enabled = active;
                View.SetLuckyIconPositions(active);
            }
        }

        /// <inheritdoc/>
        public override void OnRemove()
        {
            View.OnGridCellChanged.RemoveListener(OnGridCellChanged);
            View.DisableLuckyNumber();
        }
    }
}
