/*
 * Checks dragging tray tiles. A drop on an empty cell places the tile and empties its slot. A drop
 * off the grid sends the tile back. A tray tile follows a new slot layout. No drag can start while
 * a drop is still being resolved.
 */
using System.Linq;
using Assets.Game.Scripts.Signals;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class DragTests : GameTest
    {
        [Fact]
        public void ATrayTileDroppedOnAnEmptyCellIsPlacedAndFreesItsSlot()
        {
            Play();
            var tile = Tray()[0];
            var cell = Cell(2, 2);

            Drag(tile, cell.transform.position);

            Assert.Same(tile, cell.Tile);
            Assert.Equal(tile.Tile, Get<IGridModel>().GetCell(2, 2).Type);
            Assert.Equal(2, Tray().Length);
            // Emptied slots may be null, so nulls are filtered out before looking for the placed
            // tile.
            Assert.DoesNotContain(tile.Tile, Get<ISuperRummyService>().NextTiles.Where(t => t != null));
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void ATileDroppedOffTheGridGoesBackToItsSlot()
        {
            Play();
            var tile = Tray()[1];
            var slot = tile.transform.position;

            // With one frame of waiting, the tile is caught still on its way back, above y = 2;
            // after half a second more it sits on its slot.
            Drag(tile, new Vector3(0, 4.5f, 0), 1f / 60);
            Assert.True(tile.transform.position.y > 2f);
            Frames(0.5f);

            Assert.True(Vector2.Distance(slot, tile.transform.position) < 0.001f);
            Assert.Equal(3, Tray().Length);
            Assert.False(Get<IGridModel>().HasFilledCell());
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void ATrayTileFollowsANewLayoutAndGoesBackToItsNewSlotAfterItsTwinIsPlaced()
        {
            Play(Board("R5 R5 K3"));
            Drag(Hand("R5"), Cell(2, 2).transform.position);
            var slots = View<IngameView>().TileContainers.Select(s => (Vector2)s.position + new Vector2(0.3f, 0)).ToArray();
            // Every slot moves 0.3 to the right, and the remaining R5 follows the second slot at
            // once, before any drag.
            Act(() => Get<UpdateTileContainerPositionsSignal>().Dispatch(slots));
            var twin = Hand("R5");
            Assert.True(Vector2.Distance(slots[1], twin.transform.position) < 0.001f);

            Drag(twin, new Vector3(0, 4.5f, 0));

            Assert.True(Vector2.Distance(slots[1], twin.transform.position) < 0.001f);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void NoTileIsPickedUpUntilTheDropIsResolved()
        {
            Play(Board("R3 K9 Y9", "R1 R2 . . ."));

            // R3 lands beside R1 and R2 in row 0. One frame later a press starts no drag; after 3
            // s a press does.
            Drag(Hand("R3"), Cell(2, 0).transform.position, 1f / 60);
            Assert.False(Press());
            Frames(3f);

            Assert.True(Press());
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
