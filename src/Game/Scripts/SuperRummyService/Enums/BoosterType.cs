/*
 * Lists booster kinds; None is zero, the default of an unset field.
 */
namespace Assets.Game.Scripts.SuperRummyService.Enums
{
  public enum BoosterType
  {
    None,
    Joker,
    HorizontalBomb,
    VerticalBomb,
    Tnt,
  }
}
