/*
 * Signal carrying the TileView whose drag ended.
 */
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class TileDragEndedSignal : Signal<TileView>
    {
    }
}
