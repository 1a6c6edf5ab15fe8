/*
 * Declares a tile source that draws one random tile or several, three by default.
 */
using Assets.Game.Scripts.SuperRummyService.VOs;

namespace Assets.Game.Scripts.SuperRummyService.Models.Interfaces
{
  public interface ITileBucketModel
  {
    TileVO UseRandomTile();

    TileVO[] UseRandomTiles(int count = 3);
  }
}
