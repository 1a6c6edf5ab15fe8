/*
 * Lists where a tile can be dropped; Grid is zero and the default.
 */
namespace Assets.Game.Scripts.SuperRummyService.Enums
{
  public enum TileDropTarget
  {
    Grid,
    Trash,
  }
}
