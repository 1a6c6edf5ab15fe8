using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Game.Scripts.Commands
{
    // ReSharper disable once ClassNeverInstantiated.Local
    internal class FindMatchesCommand : Command
    {
        [Inject]
        public TileView Tile { get; set; }
        [Inject]
        public GridTileView Cell { get; set; }

        [Inject]
        public IMatchService MatchService { get; set; }

        /// <summary>
        /// Searches with the dropped tile rather than the cell's content, since a bomb or TNT is not
        /// put in its cell. Apply runs even with no match, so the grid still reports back and the
        /// score and game flow follow.
        /// </summary>
        public override void Execute()
        {
            var match = MatchService.Find(Tile.Tile, Cell.Cell);
            MatchService.Apply(match);
        }
    }
}
