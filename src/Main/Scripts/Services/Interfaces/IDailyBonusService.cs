/*
 * Declares a daily bonus with day and timestamp state, collectability, a bool-returning collect
 * call, and rewards.
 */
namespace Assets.Main.Scripts.Services.Interfaces
{
  public interface IDailyBonusService
  {
    int Day { get; }
    int LastCollectTimestamp { get; }
    int NextCollectTimestamp { get; }
    int SecondsLeft { get; }
    bool IsCollectable { get; }

    bool Collect();

    int GetReward();

    int GetDayReward(int day);
  }
}
