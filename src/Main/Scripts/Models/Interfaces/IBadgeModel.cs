/*
 * Declares per-level badge queries: whether a badge or an interstitial exists, the reward amount
 * and the color.
 */
using UnityEngine;

namespace Assets.Main.Scripts.Models.Interfaces
{
  public interface IBadgeModel
  {
    bool HasInterstitial(int level);

    bool Has(int level);

    int GetReward(int level);

    Color GetColor(int level);
  }
}
