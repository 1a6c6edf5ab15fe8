/*
 * Signal carrying the TileView whose drop failed; it runs TileDropFailedCommand.
 */
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class TileDropFailedSignal : Signal<TileView>
    {
    }
}
