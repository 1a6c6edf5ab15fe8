/*
 * Declares application-wide state: ad reload tracking, connectivity, advertising id and a no-ads
 * flag, currency and score records, game and session counters, trash and move counts, the running
 * game object, and ice and concrete tile percentage tables keyed by integers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.Scripts.Models.Interfaces
{
  public interface IApplicationModel
  {
    int AdReloadCount { get; set; }

    bool AdReloading { get; set; }

    bool HasInternet { get; set; }

    string AdvertisingId { get; set; }

    bool NoAds { get; set; }

    int Diamonds { get; set; }

    int MaxLevel { get; set; }

    int HighScore { get; set; }

    int TotalScore { get; set; }

    int GameCount { get; set; }

    int SessionCount { get; set; }

    int Reinstalls { get; set; }

    int Day { get; }

    int Trashes { get; set; }

    int Moves { get; set; }

    GameObject GameInstance { get; set; }

    Dictionary<int, int> IceTilePercentages { get; set; }

    Dictionary<int, int> ConcreteTilePercentages { get; set; }
  }
}
