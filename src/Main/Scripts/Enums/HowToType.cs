/*
 * Lists how-to topics, from joker and move help through match sizes to special tiles; None is
 * zero.
 */
namespace Assets.Main.Scripts.Enums
{
  public enum HowToType
  {
    None,
    Joker,
    Move,
    Match2,
    Match3Ordered,
    Match3Colored,
    Match4Ordered,
    Match4Colored,
    Match5Ordered,
    Match5Colored,
    Match6,
    Match7,
    Match8,
    Match9,
    LastNumbers,
    Boosters,
    GreenTile,
    Concrete,
  }
}
