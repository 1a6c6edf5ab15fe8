/*
 * Plays a whole turn with no moves or trashes left. The hand's last tile sets off a run match and
 * then a joker match. After that a new hand of three is dealt, the turn counter advances, a trash
 * comes back and the game returns to idle.
 */
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class TurnFlowTests : GameTest
    {
        [Fact]
        public void TheHandsLastTileCascadesThenANewHandIsDealtWithAFreeTrash()
        {
            Play(Board("K9 Y9 R4",
                ". . . B5 .",
                ". . . B6 .",
                "R1 R2 R3 . ."));
            // With both counts at 0, the single move and single trash asserted later can come only
            // from the four-match and the new hand.
            Act(() =>
            {
                Get<IApplicationModel>().Moves = 0;
                Get<IApplicationModel>().Trashes = 0;
            });

            Drag(Hand("K9"), Cell(0, 4).transform.position);
            Drag(Hand("Y9"), Cell(4, 3).transform.position);
            // Two tiles have been played but the hand is not empty, so the turn has not ended.
            Assert.Equal(0, Get<IIngameStatsModel>().Turn);
            // Four seconds let both cascading matches and the new deal play out before the checks.
            Drag(Hand("R4"), Cell(3, 2).transform.position, 4f);

            // R1-R4 match and leave a joker at (3,2), which then matches B5 B6 in its column.
            var grid = Get<IGridModel>();
            Assert.True(grid.GetCell(0, 2).IsEmpty() && grid.GetCell(3, 0).IsEmpty() && grid.GetCell(3, 2).IsEmpty());
            Assert.False(grid.GetCell(0, 4).IsEmpty() || grid.GetCell(4, 3).IsEmpty());
            Assert.True(Get<IIngameModel>().Score > 0);
            // The four-match gave a move; the spent-out trash comes back free with the new hand.
            var view = View<IngameView>();
            Assert.Equal("1", view.MoveRightCountText.text);
            Assert.Equal("1", view.TrashRightCountText.text);
            Assert.Equal(1, Get<IIngameStatsModel>().Turn);
            Assert.Equal(3, Get<ISuperRummyService>().NextTiles.Length);
            Assert.Equal(GameState.Idle, Get<IIngameModel>().State);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
