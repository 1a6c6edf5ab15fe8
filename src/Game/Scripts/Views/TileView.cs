/*
 * Draws one tile. Assigning Tile or Cell calls UpdateVisuals, which tints the background, number
 * and color diamonds with the tile's color and shows one content container for its TileType. It
 * also switches the ice and concrete art from VisualType and Level, then renames the GameObject
 * after the cell and tile. DefaultPosition is the resting position other code assigns, as
 * TileContainerViewMediator does for tray slots.
 */
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.mediation.impl;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.VOs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.Scripts.Views
{
    public class TileView : View
    {
        public GridTileView CellView;

        [Header("General")]
        public SpriteRenderer Shadow;
        public SpriteRenderer Background;
        public SpriteRenderer Overlay;
        public SpriteRenderer Circle;
        public GameObject Mask;
        
        [Header("Ice")]
        public SpriteRenderer Ice;

        [Header("Concrete")]
        public SpriteRenderer ConcreteSolid;
        public SpriteRenderer ConcreteBroken;
        
        [Header("Number")]
        public GameObject ContainerNumber;
        public TextMeshPro NumberText;

        [Header("Color Joker")]
        public GameObject ContainerColorJoker;
        public SpriteRenderer ColorDiamond;
        public SpriteRenderer LeftColorDiamond;
        public SpriteRenderer RightColorDiamond;
        
        [Header("Joker")]
        public GameObject ContainerJoker;
        public SpriteRenderer Diamond;
        public SpriteRenderer LeftDiamond;
        public SpriteRenderer RightDiamond;
        
        [Header("Boosters")]
        public GameObject ContainerBooster;
        public GameObject ContainerBombBooster;
        public GameObject HorizontalBombBooster;
        public GameObject VerticalBombBooster;
        public GameObject TntBooster;
        
        [Header("Particles")]
        public GameObject MoveParticles;
        public GameObject MatchParticles;
        public GameObject JokerSpawnParticles;
        public SpriteRenderer Sparkle;
        public ParticleSystem SnowParticles;
        public ParticleSystem ConcreteParticles;
        
        [Header("Indicators")] 
        public GameObject IndicatorContainer;
        public GameObject IndicatorTrash;
        public GameObject IndicatorMove;

        private GridCellVO _cell;
        private TileVO _tile;

        /// <summary>
        /// Hidden in the Inspector but still serialized, as a public field.
        /// </summary>
        [HideInInspector] public Vector3 DefaultPosition = Vector3.zero;

        /// <summary>
        /// A null or empty cell makes UpdateVisuals show the shadow.
        /// </summary>
        public GridCellVO Cell
        {
            get { return _cell; }
            set
            {
                this._cell = value;
                UpdateVisuals();
            }
        }

        public TileVO Tile
        {
            get { return _tile; }
            set
            {
                this._tile = value;
                UpdateVisuals();
            }
        }

        public void UpdateVisuals()
        {
            // Without a tile, a grey fallback is used whose alpha byte of 1 out of 255 leaves it
            // almost fully transparent.
            Color32 tileColor = (this._tile != null) ? this._tile.Color.ToColor() : new Color32(127, 127, 127, 1);

            Background.color = tileColor;
            NumberText.color = tileColor;
            ColorDiamond.color = tileColor;
            LeftColorDiamond.color = tileColor;
            RightColorDiamond.color = tileColor;

            NumberText.text = (this._tile != null) ? this._tile.Number.ToString() : string.Empty;
           
            // The shadow shows only while the tile sits in no cell or in an empty one.
            Shadow.gameObject.SetActive(_cell == null || _cell.IsEmpty());

            // With a null tile, the containers, background, overlay and cover art keep their
            // previous state; only the colors, text and shadow above change.
            if (_tile != null)
            {
                // All content containers go off first, so a reused view shows only the one picked
                // below.
                ContainerNumber.SetActive(false);
                ContainerColorJoker.SetActive(false);
                ContainerJoker.SetActive(false);
                ContainerBooster.SetActive(false);
                ContainerBombBooster.SetActive(false);
                
                HorizontalBombBooster.SetActive(false);
                VerticalBombBooster.SetActive(false);
                TntBooster.SetActive(false);
                
                // A joker with TileColor.None shows the plain joker art; any other color shows the
                // colored joker, tinted above.
                if (_tile.Type == TileType.Joker)
                {
                    if (_tile.Color == TileColor.None)
                    {
                        ContainerJoker.SetActive(true);
                    }
                    else
                    {
                        ContainerColorJoker.SetActive(true);
                    }
                }
                else if (_tile.Type == TileType.Number)
                {
                    ContainerNumber.SetActive(true);
                }
                else if (_tile.Type == TileType.Booster)
                {
                    ContainerBooster.SetActive(true);

                    // A HorizontalBomb, for example, turns on ContainerBooster,
                    // ContainerBombBooster and HorizontalBombBooster, while VerticalBombBooster
                    // stays off.
                    if (_tile.BoosterType == BoosterType.HorizontalBomb || _tile.BoosterType == BoosterType.VerticalBomb)
                    {
                        HorizontalBombBooster.SetActive(_tile.BoosterType == BoosterType.HorizontalBomb);
                        VerticalBombBooster.SetActive(_tile.BoosterType == BoosterType.VerticalBomb);
                        
                        ContainerBombBooster.SetActive(true);
                    }
                    else if (_tile.BoosterType == BoosterType.Tnt)
                    {
                        // TNT shows inside ContainerBooster without the bomb container; other
                        // booster types show only ContainerBooster.
                        TntBooster.SetActive(true);
                    }
                }

                // Level 0 shows the background and overlay; any higher level hides them, leaving
                // only the cover art selected below.
                if (_tile.Level == 0)
                {
                    Background.gameObject.SetActive(true);
                    Overlay.gameObject.SetActive(true);
                }
                else
                {
                    Background.gameObject.SetActive(false);
                    Overlay.gameObject.SetActive(false);
                }

                // Ice and concrete art is switched off first as well, so a reused view keeps none
                // from an earlier tile.
                Ice.gameObject.SetActive(false);
                Circle.gameObject.SetActive(false);
                ConcreteBroken.gameObject.SetActive(false);
                ConcreteSolid.gameObject.SetActive(false);

                // Ice shows its layer while Level is above 0. Concrete at Level 0 shows only the
                // circle, at Level 1 the broken art, and at 2 or more both broken and solid
                // layers. Other visual types show no cover art.
                switch (_tile.VisualType)
                {
                    case TileVisualType.Ice:
                        Ice.gameObject.SetActive(_tile.VisualType == TileVisualType.Ice && _tile.Level > 0);
                        break;
                    case TileVisualType.Concrete:
                        Circle.gameObject.SetActive(_tile.VisualType == TileVisualType.Concrete && _tile.Level == 0);
                        ConcreteBroken.gameObject.SetActive(_tile.VisualType == TileVisualType.Concrete && _tile.Level > 0);
                        ConcreteSolid.gameObject.SetActive(_tile.VisualType == TileVisualType.Concrete && _tile.Level > 1);
                        break;
                }
            }

            Rename();
        }

        /// <summary>
        /// Builds the cell position, then ", " and the tile's ToString(true), with the separator
        /// only when both parts exist; for example, an empty cell and non-empty tile yields just
        /// the tile text. With neither part, the name falls back to "TileView".
        /// </summary>
        private void Rename()
        {
            string name = string.Empty;
            if (this.Cell != null && !this.Cell.IsEmpty())
            {
                name += string.Format("{0}{1}", (!string.IsNullOrEmpty(name) ? ", " : string.Empty), this.Cell.Position);
            }

            if (this.Tile != null && !this.Tile.IsEmpty())
            {
                name += string.Format("{0}{1}", (!string.IsNullOrEmpty(name) ? ", " : string.Empty), this.Tile.ToString(true));
            }

            if (string.IsNullOrEmpty(name))
            {
                name = "TileView";
            }

            this.gameObject.name = name;
        }
    }
}
