/*
 * Lists game session states; Idle is zero, the default of an unset field.
 */
namespace Assets.Game.Scripts.SuperRummyService.Enums
{
  public enum GameState
  {
    Idle,
    Wait,
    Dragging,
    Animating,
    Paused,
    GameOver,
  }
}
