/*
 * Tile-to-grid-cell signals; GameContext runs DropTileToGridCommand on the first and
 * FindMatchesCommand on the second.
 */
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class DropTileToGridSignal : Signal<TileView, GridTileView>
    {
    }
    public class TileDroppedToGridSignal : Signal<TileView, GridTileView>
    {
    }
}
