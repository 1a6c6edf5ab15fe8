/*
 * Declares a rewarded-video timer that exposes a count, last and next collect times, time left,
 * collectability and readiness. It offers ad type, reward and collect calls.
 */
using Assets.Core.AdService.Enums;
using System;

namespace Assets.Main.Scripts.Services.Interfaces
{
  public interface IRewardedVideoTimerService
  {
    int Count { get; }

    DateTime LastCollectTime { get; }

    DateTime NextCollectTime { get; }

    TimeSpan TimeLeft { get; }

    bool IsCollectable { get; }

    bool IsReady { get; }

    AdType GetAdType();

    int GetReward();

    bool Collect();
  }
}
