/*
 * Declares a two-dimensional grid of cells that hold tiles, with a Transform as the container for
 * tile objects. It covers generating the grid by size, looking up cells by coordinates or
 * positions, fill-state queries, reset, and saving and loading data.
 */
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using UnityEngine;

namespace Assets.Game.Scripts.SuperRummyService.Models.Interfaces
{
  public interface IGridModel
  {
    Transform TileContainer { get; set; }

    void Generate(int sizeX, int sizeY, GridCellVO defaultValue = null);

    GridPositionVO GetSize();

    GridCellVO[][] GetGrid();

    GridCellVO[] GetRow(int y);

    GridCellVO GetCell(int x, int y);

    GridCellVO GetCell(GridPositionVO position);

    GridCellVO[] GetCells(GridPositionVO[] positions);

    TileVO[] GetTiles();

    GridCellVO[] GetTileCells();

    bool HasEmptyCell();

    bool HasFilledCell();

    bool HasFilledCellInColumn(int x);

    bool HasFilledCellInRow(int y);

    bool HasFilledNeighbour(GridCellVO cell);

    bool IsReady();

    void Reset();

    /// <summary>
    /// LoadData and GetData pair with the same save-game value type.
    /// </summary>
    void LoadData(GridModelSaveVO data);

    GridModelSaveVO GetData();
  }
}
