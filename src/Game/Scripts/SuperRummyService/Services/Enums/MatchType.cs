/*
 * Lists match kinds; None is zero, the default of an unset field.
 */
namespace Assets.Game.Scripts.SuperRummyService.Services.Enums
{
  public enum MatchType
  {
    None,
    Color,
    Order,
  }
}
