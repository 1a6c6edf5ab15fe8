/*
 * Signal carrying the TileView of a booster whose drag ended.
 */
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class BoosterDragEndedSignal : Signal<TileView>
    {
    }
}
