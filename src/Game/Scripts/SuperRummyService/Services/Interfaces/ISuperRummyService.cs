/*
 * Declares the core game flow: a settable batch of next tiles with its count, and using a tile on
 * a drop target. It also covers choosing and checking the lucky number cell, scoring an applied
 * match, and reset plus save-data round trips.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Services.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;

namespace Assets.Game.Scripts.SuperRummyService.Services.Interfaces
{
  public interface ISuperRummyService
  {
    int NextTileCount { get; set; }

    TileVO[] NextTiles { get; set; }

    TileVO[] GenerateNextTiles(bool ignoreTutorial = false);

    GridCellVO LuckyNumberCell { get; }

    bool HasNextTile();

    void UseNextTile(TileDropTarget target, TileVO tile);

    void SelectLuckyNumber();

    void CheckLuckyNumberPlacing();

    ScoreVO CalculateScore(MatchApplyResultVO vo);

    void Reset();

    void LoadData(SuperRummyServiceSaveVO data);

    SuperRummyServiceSaveVO GetData();
  }
}
