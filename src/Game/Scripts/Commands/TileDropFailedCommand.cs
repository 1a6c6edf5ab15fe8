using Assets.Core.AudioService.Signals;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

namespace Assets.Game.Scripts.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class TileDropFailedCommand : Command
    {
        [Inject]
        public TileView Tile { get; set; }

        [Inject]
        public IIngameModel IngameModel { get; set; }

        [Inject]
        public PlayAudioSignal PlayAudio { get; set; }

        /// <summary>
        /// A booster's tile exists only while it is dragged, so it goes away; any other tile goes back
        /// to where it rests, out of the drag layer and without its move or trash hints. Then it is
        /// the player's turn again.
        /// </summary>
        public override void Execute()
        {
            var inGrid = Tile.Cell != null && !Tile.Cell.IsEmpty();

            if (!inGrid && Tile.Tile.BoosterType != BoosterType.None)
            {
                Object.Destroy(Tile.gameObject);
            }
            else
            {
                Tile.IndicatorMove.SetActive(false);
                Tile.IndicatorTrash.SetActive(false);
                Tile.IndicatorContainer.SetActive(false);

                var sortingGroup = Tile.GetComponent<SortingGroup>();
                sortingGroup.sortingLayerName = inGrid ? "TileInGrid" : "Tile";
                sortingGroup.sortingOrder = 0;

                Tile.transform.DOKill();
                Tile.transform.DOMove(Tile.DefaultPosition, 0.2f);
            }

            PlayAudio.Dispatch(GameSounds.Instance.TileDropFail, 1f);
            IngameModel.State = GameState.Idle;
        }
    }
}
