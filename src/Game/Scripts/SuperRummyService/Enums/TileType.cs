/*
 * Lists tile kinds; None is zero, the default of an unset field.
 */
namespace Assets.Game.Scripts.SuperRummyService.Enums
{
  public enum TileType
  {
    None,
    Number,
    Joker,
    Booster,
  }
}
