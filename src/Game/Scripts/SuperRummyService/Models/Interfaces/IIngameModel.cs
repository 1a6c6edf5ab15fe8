/*
 * Declares the in-game model: game state, score and a read-only level. It also holds move and
 * trash right flags and counters and a lucky number level, and converts between levels and scores,
 * with reset and save-data round trips.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;

namespace Assets.Game.Scripts.SuperRummyService.Models.Interfaces
{
  public interface IIngameModel
  {
    GameState State { get; set; }

    bool LoadedGame { get; set; }

    int Score { get; set; }

    int Level { get; }

    bool MoveRightUsed { get; set; }

    int MoveRightCount { get; set; }

    bool TrashRightUsed { get; set; }

    int TrashRightCount { get; set; }

    int LuckyNumberLevel { get; set; }

    /// <summary>
    /// CalculateLevel and GetLevelScore each have a no-argument form beside one that takes an
    /// explicit value.
    /// </summary>
    int CalculateLevel();

    int CalculateLevel(int score);

    int GetLevelScore();

    int GetLevelScore(int level);

    float GetLevelProgress();

    void GoCheckPoint(int level);

    void Reset();

    void LoadData(IngameModelSaveVO data);

    IngameModelSaveVO GetData();
  }
}
