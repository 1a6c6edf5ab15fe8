/*
 * StrangeIoC signal types for lucky-number cell events: selection and use carry the cell,
 * placement carries the cell and a tile.
 */
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Game.Scripts.SuperRummyService.Services.Signals
{
    public class LuckyNumberCellSelectedSignal : Signal<GridCellVO> { }
    public class LuckyNumberCellPlacedSignal : Signal<GridCellVO, TileVO> { }
    public class LuckyNumberCellUsedSignal : Signal<GridCellVO> { }
}
