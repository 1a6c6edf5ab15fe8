/*
 * Lists matching kinds; None is zero, the default of an unset field.
 */
namespace Assets.Main.Scripts.Services
{
  public enum MatchingType
  {
    None,
    Doubles,
    Siblings,
    Variants,
  }
}
