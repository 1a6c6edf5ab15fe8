/*
 * Checks the level-5 boosters. They unlock at level 5 and cost 100, 150, 150 and 300 diamonds.
 * Each one clears its share of a saved board when dragged onto the grid, and afterwards every
 * booster's collider is off for the turn.
 */
using System.Linq;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class BoosterTests : GameTest
    {
        [Fact]
        public void EachBoosterDraggedOntoTheGridClearsItsShareAndIsPaidAndLockedForTheTurn()
        {
            var saved = Board("Y5 Y6 Y7",
                "R1 R2 . . .",
                ". . . . .",
                "B5 K7 Y9 . .",
                ". Y8 . . K3",
                ". . . . .");
            saved.IngameModel.Score = 600;
            saved.IngameModel.Level = 5;
            Play(saved);
            // Level 5 unlocks the boosters: the lock bar slides away and the how-to shows once.
            View<HowToView>().CloseButton.onClick.Invoke();
            // 1000 diamonds cover the 700 that the four boosters cost, leaving 300 at the end.
            Act(() => Get<IApplicationModel>().Diamonds = 1000);
            Frames(1f);
            Assert.False(View<IngameView>().BottomLockContainer.activeSelf);
            Assert.Equal(new[] { "100", "150", "150", "300" }, new[] { Booster(BoosterType.Joker), Booster(BoosterType.HorizontalBomb), Booster(BoosterType.VerticalBomb), Booster(BoosterType.Tnt) }.Select(b => b.PriceText.text));

            var grid = Get<IGridModel>();
            // The joker dropped on (2,0) empties row 0, from R1 at (0,0) to the joker's own cell.
            Drag(Booster(BoosterType.Joker), Cell(2, 0).transform.position);
            Assert.True(grid.GetCell(0, 0).IsEmpty() && grid.GetCell(2, 0).IsEmpty());
            // The horizontal bomb on row 2 empties B5 and Y9 at (0,2) and (2,2); the bombs are
            // given 2 s to play out.
            Drag(Booster(BoosterType.HorizontalBomb), Cell(4, 2).transform.position, 2f);
            Assert.True(grid.GetCell(0, 2).IsEmpty() && grid.GetCell(2, 2).IsEmpty());
            // The vertical bomb on column 4 takes K3 at (4,3) but leaves Y8 at (1,3), which the
            // TNT then clears, emptying the grid.
            Drag(Booster(BoosterType.VerticalBomb), Cell(4, 0).transform.position, 2f);
            Assert.True(grid.GetCell(4, 3).IsEmpty());
            Assert.False(grid.GetCell(1, 3).IsEmpty());
            Drag(Booster(BoosterType.Tnt), Cell(0, 0).transform.position);
            Assert.False(grid.HasFilledCell());

            Assert.Equal(1000 - 100 - 150 - 150 - 300, Get<IApplicationModel>().Diamonds);
            Assert.True(Get<IIngameModel>().Score > 600);
            Assert.All(Object.FindObjectsOfType<BoosterView>(), b => Assert.False(b.GetComponent<BoxCollider2D>().enabled));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
