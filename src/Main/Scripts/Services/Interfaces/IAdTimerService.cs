/*
 * Declares an ad timer with seconds left, a continue check by level, pause, reset and a showable
 * flag.
 */
namespace Assets.Main.Scripts.Services.Interfaces
{
  public interface IAdTimerService
  {
    int SecondsLeft { get; }

    bool Continue(int level);

    void Pause();

    void Reset();

    void SetAdShowable(bool status);
  }
}
