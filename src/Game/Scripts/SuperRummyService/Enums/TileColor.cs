/*
 * Lists tile colors; None is zero, the default of an unset field.
 */
namespace Assets.Game.Scripts.SuperRummyService.Enums
{
  public enum TileColor
  {
    None,
    Black,
    Red,
    Yellow,
    Blue,
    Green,
  }
}
