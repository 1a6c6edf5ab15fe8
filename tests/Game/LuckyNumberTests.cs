/*
 * Each test builds a saved board with a lucky cell, plays it, and drags hand tiles onto the grid.
 * The tests then check the score, the diamonds, the lucky-number level, and where the next lucky
 * cell lands.
 */
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Main.Scripts.Models.Interfaces;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class LuckyNumberTests : GameTest
    {
        [Fact]
        public void TheLuckyNumberPlacedScoresTenAndUsedInAMatchPaysDiamondsAndMovesOn()
        {
            var saved = Board("R3 R4 R5");
            saved.IngameModel.Score = 160;
            saved.IngameModel.Level = 3;
            // The lucky cell (2,2) holds 3, so the cell's text reads "3" once the game is playing.
            saved.SuperRummyService.LuckyNumberCell = new GridCellVO { Position = new GridPositionVO { X = 2, Y = 2 }, LuckyNumber = 3 };
            Play(saved);
            Assert.Equal("3", Cell(2, 2).LuckyNumberText.text);
            var model = Get<IIngameModel>();
            var diamonds = Get<IApplicationModel>().Diamonds;

            Drag(Hand("R3"), Cell(2, 2).transform.position);
            // R3 matches the lucky number on its cell, so the score rises by ten: 160 to 170.
            Assert.Equal(170, model.Score);
            Assert.True(Cell(2, 2).LuckyParticles.gameObject.activeSelf);

            Drag(Hand("R4"), Cell(3, 2).transform.position);
            Drag(Hand("R5"), Cell(4, 2).transform.position, 4f);
            // The run R3 R4 R5 uses the lucky number: its level rises, it pays level x 5 diamonds (at least 5), and a
            // new lucky cell is picked on an empty cell.
            Assert.Equal(1, model.LuckyNumberLevel);
            Assert.True(model.Score > 170);
            // The lucky-number level is now 1, so the reward is 1 x 5 = 5 diamonds, which is also
            // the minimum.
            Assert.Equal(diamonds + 5, Get<IApplicationModel>().Diamonds);
            var lucky = Get<ISuperRummyService>().LuckyNumberCell;
            // The level is 3 here, so the new lucky number lies from 1 to 3.
            Assert.True(lucky.IsEmpty() && lucky.LuckyNumber >= 1 && lucky.LuckyNumber <= model.Level);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void ALuckyNumberUsedWhileTheGridStaysFullIsPickedAgainOnceACellIsFree()
        {
            // R7 on the lucky cell ends the run of three iced tiles, which thaw and stay; its joker fills the last cell.
            var saved = Board("R7",
                "R1 B3 Y5 K7 R9",
                "Y11 K13 R2 B4 Y6",
                "R4 R5 R6 . K3",
                "B5 Y7 K9 R11 B13",
                "R4 B6 Y8 K10 B2");
            // The filter picks row 2's first three cells, R4 R5 R6, and makes them ice with the
            // same colour and number.
            foreach (var cell in saved.GridModel.Grid.FindAll(c => c.Position.Y == 2 && c.Position.X < 3))
            {
                cell.Type = TileVO.Ice(cell.Type.Color, cell.Type.Number);
            }
            // The lucky 7 sits on the grid's only empty cell, so dropping R7 there fills the grid.
            saved.SuperRummyService.LuckyNumberCell = new GridCellVO { Position = new GridPositionVO { X = 3, Y = 2 }, LuckyNumber = 7 };
            Play(saved);

            Drag(Hand("R7"), Cell(3, 2).transform.position, 6f);

            Assert.Equal(1, Get<IIngameModel>().LuckyNumberLevel);
            var lucky = Get<ISuperRummyService>().LuckyNumberCell;
            Assert.True(lucky.IsEmpty() && lucky.LuckyNumber >= 1);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
