/*
 * Tile-to-trash signals; the first runs DropTileToTrashCommand, the second is a shared singleton.
 */
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class DropTileToTrashSignal : Signal<TileView, TrashView>
    {
    }
    public class TileDroppedToTrashSignal : Signal<TileView, TrashView>
    {
    }
}
