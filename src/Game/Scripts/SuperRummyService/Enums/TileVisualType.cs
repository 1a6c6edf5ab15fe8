/*
 * Lists tile visual overlays; None is zero, the default when unset.
 */
namespace Assets.Game.Scripts.SuperRummyService.Enums
{
  public enum TileVisualType
  {
    None,
    Ice,
    Concrete,
  }
}
