/*
 * StrangeIoC signal types: one carries a newly generated tile array, the other a drop target and
 * the tile used there.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Services.Signals
{
    public class NextTilesGeneratedSignal : Signal<TileVO[]> { }
    public class NextTileUsedSignal : Signal<TileDropTarget, TileVO> { }
}
