/*
 * Two end-to-end checks on the played board. The first drops a tile that completes a set, then
 * checks the score, its label and the high score. The second loads a score halfway through the
 * last level of the table and checks that the progress bar is sized to match.
 */
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class MatchTests : GameTest
    {
        [Fact]
        public void ThreeTilesOfASetAreMatchedScoredAndTheScoreShown()
        {
            Play(Board("Y1 K7 B2",
                ". . R7 . .",
                ". . B7 . ."));

            // Tray()[1] is the K7 of the hand; dropped at (2,2), it lines up under R7 and B7 in
            // column 2 to make a three-colour set.
            Drag(Tray()[1], Cell(2, 2).transform.position, 3f);

            Assert.False(Get<IGridModel>().HasFilledCell());
            Assert.True(Cell(2, 0).Tile == null);
            // Level 1 times three matched tiles.
            Assert.Equal(3, Get<IIngameModel>().Score);
            Assert.Equal("3", View<IngameView>().ScoreText.text);
            Assert.Equal(3, Get<IApplicationModel>().HighScore);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void AScoreInTheLastLevelOfTheTableFillsItsShareOfTheProgressBar()
        {
            // The default table starts level n at 25 n (n - 1) points for 100 levels: level 99 spans 242550 to 247500.
            var saved = Board("R9");
            saved.IngameModel.Score = 245025;
            saved.IngameModel.Level = 99;
            Play(saved);

            var ingame = View<IngameView>();
            Assert.Equal(99, Get<IIngameModel>().Level);
            // 245025 is the midpoint of 242550 and 247500, so the bar should be half its full
            // width, compared to three decimal places.
            Assert.Equal(ingame.ProgressBarFullWidth / 2, ingame.ProgressBar.sizeDelta.x, 3);
        }
    }
}
