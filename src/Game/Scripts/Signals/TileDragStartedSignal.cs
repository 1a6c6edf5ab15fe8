/*
 * Signal carrying the TileView whose drag started.
 */
using Assets.Game.Scripts.Views;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.Signals
{
    public class TileDragStartedSignal : Signal<TileView>
    {
    }
}
