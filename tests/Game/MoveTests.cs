/*
 * Checks that a tile already on the board can be dragged to another cell. The first cell must be
 * left empty in both model and view, and the move must spend one move right.
 */
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class MoveTests : GameTest
    {
        [Fact]
        public void APlacedTileMovedToAnotherCellSpendsAMoveRight()
        {
            Play();
            var tile = Tray()[0];
            Drag(tile, Cell(2, 2).transform.position);

            Drag(tile, Cell(0, 4).transform.position);

            var grid = Get<IGridModel>();
            Assert.True(grid.GetCell(2, 2).IsEmpty());
            Assert.Null(Cell(2, 2).Tile);
            Assert.Equal(tile.Tile, grid.GetCell(0, 4).Type);
            Assert.Same(tile, Cell(0, 4).Tile);
            // Only the second drag moves a placed tile; afterwards the model and the label both
            // read 4.
            Assert.Equal(4, Get<IIngameModel>().MoveRightCount);
            Assert.Equal("4", View<IngameView>().MoveRightCountText.text);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
