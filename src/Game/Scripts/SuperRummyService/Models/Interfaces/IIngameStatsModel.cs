/*
 * Declares per-game statistics: session timing, turn and tile counters, right usage, tallies keyed
 * by multi-destroy count, and booster levels. It also offers reset, save-data round trips and an
 * export as a string-keyed dictionary.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using System.Collections.Generic;

namespace Assets.Game.Scripts.SuperRummyService.Models.Interfaces
{
  public interface IIngameStatsModel
  {
    float CurrentSessionStartTime { get; set; }

    /// <summary>
    /// CurrentSessionDuration and BoosterLevels are read-only; the other properties are settable.
    /// </summary>
    float CurrentSessionDuration { get; }

    float TotalSessionDuration { get; set; }

    int Turn { get; set; }

    int DestroyedTileCount { get; set; }

    int LuckyNumberLevel { get; set; }

    int GeneratedJokerCount { get; set; }

    int UnfreezedTileCount { get; set; }

    int MoveRightUseCount { get; set; }

    int TrashRightUseCount { get; set; }

    IDictionary<int, int> MultipleDestroyCounts { get; set; }

    IDictionary<BoosterType, int> BoosterLevels { get; }

    void ApplySessionTime();

    void Reset();

    void LoadData(IngameStatsModelSaveVO data);

    IngameStatsModelSaveVO GetData();

    Dictionary<string, object> ToDictionary();
  }
}
