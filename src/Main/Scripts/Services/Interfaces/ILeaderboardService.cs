/*
 * Declares three leaderboards, each with the player's own entry and a promise of entries. It also
 * provides an in-game list and reports scores as a long.
 */
using Assets.Main.Scripts.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;

namespace Assets.Main.Scripts.Services.Interfaces
{
  public interface ILeaderboardService
  {
    LeaderboardEntryVO MeGlobal { get; }

    LeaderboardEntryVO MeCountry { get;  }

    LeaderboardEntryVO MeFacebook { get;  }

    IPromise<LeaderboardEntryVO[]> GetGlobal();

    IPromise<LeaderboardEntryVO[]> GetCountry();

    IPromise<LeaderboardEntryVO[]> GetFacebook();

    LeaderboardEntryVO[] GetIngameLeaderboardList();

    void ReportScore(long score);
  }
}
