/*
 * Plays a saved round a few points short of a level-up and makes one more match. It then checks
 * that the new score raises the round's level and the all-time maximum level on the application
 * model. It also checks that the level-up particles start and that the score label updates.
 */
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class LevelUpTests : GameTest
    {
        [Fact]
        public void AMatchThatPassesTheLevelsScoreRaisesTheLevelAndTheMaxLevel()
        {
            // Level 3 starts above 150 points (remote-config defaults); a run of three at level 2 scores 6.
            var saved = Board("R3 K9 Y9",
                ". . . . .",
                ". . . . .",
                "R1 R2 . . .");
            saved.IngameModel.Score = 147;
            saved.IngameModel.Level = 2;
            Play(saved);
            var view = View<IngameView>();
            Assert.False(view.LevelUpParticles.isPlaying);

            Drag(Hand("R3"), Cell(2, 2).transform.position, 4f);

            var model = Get<IIngameModel>();
            // 147 plus the 6 of the run is 153, past the 150 that starts level 3.
            Assert.Equal(153, model.Score);
            Assert.Equal(3, model.Level);
            Assert.Equal(3, Get<IApplicationModel>().MaxLevel);
            Assert.True(view.LevelUpParticles.isPlaying);
            Assert.Equal("153", view.ScoreText.text);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
