/*
 * Signal pairing a dropped TileView with the MoveView it landed on.
 */
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class TileDroppedToMoveIndicatorSignal : Signal<TileView, MoveView>
    {
    }
}
