/*
 * Declares booster matching as two steps, each returning the same value type it takes in.
 */
using Assets.Game.Scripts.SuperRummyService.Services.VOs;

namespace Assets.Game.Scripts.SuperRummyService.Services.Interfaces
{
  public interface IBoosterMatchService
  {
    MatchResultVO Find(MatchResultVO result);

    MatchApplyResultVO Apply(MatchApplyResultVO result);
  }
}
