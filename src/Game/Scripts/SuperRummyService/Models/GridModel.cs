/*
 * Holds a rectangular board of GridCellVO cells as a jagged array indexed [y][x], built from a
 * template cell and read by coordinates. Generate and LoadData rebuild the board through Reset,
 * which clears it and dispatches GridDestroyed; GridCreated is dispatched once the new cells are
 * in place. Every lookup returns null for coordinates off the board, and the Has... scans and
 * HasFilledNeighbour are built on GetCell. GetData writes out the size and the non-empty cells,
 * and LoadData rebuilds a board of that size and copies the saved tile types back into it.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Models.Signals;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Game.Scripts.SuperRummyService.Models
{
    public class GridModel : IGridModel
    {
        #region Injects

        [Inject]
        public GridCreatedSignal GridCreated { get; set; }
        
        [Inject]
        public GridDestroyedSignal GridDestroyed { get; set; }

        #endregion

        #region Members

        public Transform TileContainer { get; set; }

        #endregion

        #region Privates

        /// <summary>
        /// Rows are indexed by Y and each row holds _size.X cells, so reads go _grid[y][x]; null
        /// until a board is generated and again after Reset.
        /// </summary>
        private GridCellVO[][] _grid;
        private GridPositionVO _size = GridPositionVO.Zero;

        #endregion

        /// <summary>
        /// Returns without doing anything when a board already exists, so building a board of
        /// another size needs Reset first; otherwise it builds the board and dispatches
        /// GridCreated.
        /// </summary>
        public void Generate(int sizeX, int sizeY, GridCellVO defaultValue = null)
        {
            if (IsReady()) return;
            Generate(sizeX, sizeY, defaultValue, true);
        }

        private void Generate(int sizeX, int sizeY, GridCellVO defaultValue, bool dispatch)
        {
            // Reset dispatches GridDestroyed here even when no board existed yet.
            Reset();

            if (defaultValue == null) defaultValue = new GridCellVO();

            _size = new GridPositionVO { X = sizeX, Y = sizeY };

            // Generate(3, 2) makes 2 rows of 3 cells, and the cell at _grid[1][2] gets Position X
            // 2, Y 1. Each cell comes from its own Clone() call on the template, and then its
            // position is written.
            _grid = new GridCellVO[_size.Y][];
            for (var y = 0; y < _size.Y; y++)
            {
                _grid[y] = new GridCellVO[_size.X];
                for (var x = 0; x < _size.X; x++)
                {
                    _grid[y][x] = defaultValue.Clone();
                    _grid[y][x].Position.X = x;
                    _grid[y][x].Position.Y = y;
                }
            }

            if (dispatch) GridCreated.Dispatch();
        }

        public GridPositionVO GetSize()
        {
            if (_size == null) _size = GridPositionVO.Zero;
            return _size.Clone();
        }

        /// <summary>
        /// Returns the live array rather than a copy, so changes made through it change the board
        /// itself.
        /// </summary>
        public GridCellVO[][] GetGrid()
        {
            return _grid;
        }

        /// <summary>
        /// Returns null before generation or when y is outside 0 to rows-1, instead of throwing.
        /// </summary>
        public GridCellVO[] GetRow(int y)
        {
            if (_grid == null || y < 0 || y >= _grid.Length) return null;
            return _grid[y];
        }

        /// <summary>
        /// y is checked through GetRow and x against that row's length, so any off-board coordinate
        /// gives null; HasFilledNeighbour relies on this at the edges.
        /// </summary>
        public GridCellVO GetCell(int x, int y)
        {
            var row = GetRow(y);
            if (row == null || x < 0 || x >= row.Length) return null;
            return row[x];
        }

        public GridCellVO GetCell(GridPositionVO position)
        {
            return GetCell(position.X, position.Y);
        }

        /// <summary>
        /// Keeps the input order and length: position i maps to cells[i], with null for a position
        /// off the board. A null array gives null.
        /// </summary>
        public GridCellVO[] GetCells(GridPositionVO[] positions)
        {
            if (positions == null) return null;

            var cells = new GridCellVO[positions.Length];
            for (var i = 0; i < positions.Length; i++) cells[i] = GetCell(positions[i]);

            return cells;
        }

        /// <summary>
        /// Collects the Type of each non-empty cell in row-major order, row 0 first; null entries
        /// and empty cells are left out.
        /// </summary>
        public TileVO[] GetTiles()
        {
            var tiles = new List<TileVO>();

            for (var y = 0; y < _size.Y; y++)
            {
                var row = GetRow(y);
                for (var x = 0; x < row.Length; x++)
                    if (row[x] != null && !row[x].IsEmpty()) tiles.Add(row[x].Type);
            }

            return tiles.ToArray();
        }

        /// <summary>
        /// Same walk as GetTiles, but returns the cell objects themselves, which carry their
        /// positions.
        /// </summary>
        public GridCellVO[] GetTileCells()
        {
            var cells = new List<GridCellVO>();

            for (var y = 0; y < _size.Y; y++)
            {
                var row = GetRow(y);
                for (var x = 0; x < row.Length; x++)
                    if (row[x] != null && !row[x].IsEmpty()) cells.Add(row[x]);
            }

            return cells.ToArray();
        }

        /// <summary>
        /// Reads _grid directly, so it needs a generated board; returns true at the first empty
        /// cell it finds.
        /// </summary>
        public bool HasEmptyCell()
        {
            for (var y = 0; y < _grid.Length; y++)
            {
                for (var x = 0; x < _grid[y].Length; x++)
                {
                    var cell = GetCell(x, y);
                    if (cell != null && cell.IsEmpty()) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirror of HasEmptyCell: true at the first non-empty cell, false for a board holding no
        /// tiles.
        /// </summary>
        public bool HasFilledCell()
        {
            for (var y = 0; y < _grid.Length; y++)
            {
                for (var x = 0; x < _grid[y].Length; x++)
                {
                    var cell = GetCell(x, y);
                    if (cell != null && !cell.IsEmpty()) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// y has to be a valid row index, because _grid[y] is read before GetCell's bounds check.
        /// </summary>
        public bool HasFilledCellInRow(int y)
        {
            for (var x = 0; x < _grid[y].Length; x++)
            {
                var cell = GetCell(x, y);
                if (cell != null && !cell.IsEmpty()) return true;
            }

            return false;
        }

        /// <summary>
        /// GetCell checks x for each row, so a column outside the board just yields false.
        /// </summary>
        public bool HasFilledCellInColumn(int x)
        {
            for (var y = 0; y < _grid.Length; y++)
            {
                var cell = GetCell(x, y);
                if (cell != null && !cell.IsEmpty()) return true;
            }

            return false;
        }

        /// <summary>
        /// Tests the four orthogonal neighbours of cell.Position, at x+1, x-1, y+1 and y-1.
        /// Off-board neighbours come back null and count as unfilled, so a corner cell effectively
        /// tests only two.
        /// </summary>
        public bool HasFilledNeighbour(GridCellVO cell)
        {
            if (cell == null) return false;

            var position = cell.Position;

            var testee = GetCell(position.X + 1, position.Y);
            if (testee != null && !testee.IsEmpty()) return true;

            testee = GetCell(position.X - 1, position.Y);
            if (testee != null && !testee.IsEmpty()) return true;

            testee = GetCell(position.X, position.Y + 1);
            if (testee != null && !testee.IsEmpty()) return true;

            testee = GetCell(position.X, position.Y - 1);
            return testee != null && !testee.IsEmpty();
        }

        /// <summary>
        /// Checks the size, the row count, the width of row 0 only, and that cell (0,0) exists. The
        /// &amp;&amp; order means _grid[0] is read only once _size.Y is positive and matches the
        /// row count.
        /// </summary>
        public bool IsReady()
        {
            return _size != null && _size.X > 0 && _size.Y > 0 && _grid != null && _grid.Length == _size.Y &&
                   _grid[0].Length == _size.X && GetCell(0, 0) != null;
        }

        /// <summary>
        /// Always dispatches GridDestroyed, even when the board was already empty.
        /// </summary>
        public void Reset()
        {
            _grid = null;
            _size = GridPositionVO.Zero;
            GridDestroyed.Dispatch();
        }

        /// <summary>
        /// Each row prints as {[a],[b]}, with a blank for an empty cell and Type's text otherwise.
        /// For a row with one empty cell and one tile t, the text builds as {[ ],[t], and then the
        /// last comma is cut and }, plus a newline is appended. After the last row, the trailing
        /// comma and newline become a blank line. No rows gives NULL.
        /// </summary>
        public override string ToString()
        {
            var str = string.Empty;
            if (_grid != null)
                for (var y = 0; y < _grid.Length; y++)
                {
                    str += "{";
                    for (var x = 0; x < _grid[y].Length; x++)
                        str += string.Format("[{0}],", _grid[y][x].IsEmpty() ? " " : _grid[y][x].Type.ToString());

                    str = str.Substring(0, str.Length - 1);
                    str += "},\n";
                }

            if (str.Length > 2) str = str.Substring(0, str.Length - 2) + "\n\n"; // remove extra comma
            return string.IsNullOrEmpty(str) ? "NULL" : str;
        }

        /// <summary>
        /// Builds the board without its own GridCreated dispatch, fills it, and then dispatches
        /// GridCreated once so listeners see the loaded tiles. Every cell starts from a template
        /// holding a new TileVO. Saved cells that are empty or whose position is off the board are
        /// skipped.
        /// </summary>
        public void LoadData(GridModelSaveVO data)
        {
            Reset();
            Generate(data.Size.X, data.Size.Y, new GridCellVO{ Type = new TileVO() }, false);

            if (data.Grid != null)
            {
                for (var i = 0; i < data.Grid.Count; i++)
                {
                    var cell = GetCell(data.Grid[i].Position);
                    if (cell == null || data.Grid[i].IsEmpty()) continue;

                    cell.Type = data.Grid[i].Type;
                }
            }

            GridCreated.Dispatch();
        }

        /// <summary>
        /// Saves the board size plus the non-empty cells in row-major order. The listed cells are
        /// the board's own objects, so later board changes also show in the result.
        /// </summary>
        public GridModelSaveVO GetData()
        {
            var save = new List<GridCellVO>();

            var size = GetSize();
            for (var y = 0; y < size.Y; y++)
            {
                for (var x = 0; x < size.X; x++)
                {
                    var cell = GetCell(x, y);
                    if (cell == null || cell.IsEmpty()) continue;
                    save.Add(cell);
                }
            }

            return new GridModelSaveVO
            {
                Size = _size,
                Grid = save
            };
        }
    }
}
