/*
 * Declares matching for a tile in a cell around a settable linked-list Queue of cells. Find yields
 * a match result, Apply consumes it, and Hints lists hints with the cell optional.
 */
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs;
using System.Collections.Generic;

namespace Assets.Game.Scripts.SuperRummyService.Services.Interfaces
{
  public interface IMatchService
  {
    LinkedList<GridCellVO> Queue { get; set; }

    MatchResultVO Find(TileVO tile, GridCellVO cell);

    MatchApplyResultVO Apply(MatchResultVO matchResult);

    HintVO[] Hints(TileVO tile, GridCellVO cell = null);
  }
}
