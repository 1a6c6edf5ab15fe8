using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs.SaveGame;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class GameOverTests : GameTest
    {
        /// <summary>A saved game at 120 points with no match anywhere and one cell left at (4,4); the hand holds one tile.</summary>
        internal static SaveGameVO AlmostFullBoard()
        {
            var saved = Board(". . K6",
                "R1 B3 Y5 K7 R9",
                "Y11 K13 R2 B4 Y6",
                "K8 R10 B12 Y1 K3",
                "B5 Y7 K9 R11 B13",
                "R4 B6 Y8 K10 .");
            saved.IngameModel.Score = 120;
            saved.IngameModel.Level = 2;
            return saved;
        }

        [Fact]
        public void AFullBoardEndsTheGameAndHomeGoesBackToTheMainMenu()
        {
            Play(AlmostFullBoard());

            Drag(Hand("K6"), Cell(4, 4).transform.position, 3f);

            Assert.Equal(GameState.GameOver, Get<IIngameModel>().State);
            Assert.Equal("", Get<IPersistenceService>().GetString("SaveGame"));
            var gameOver = View<GameOverView>();
            Assert.NotNull(gameOver);
            Assert.Equal("120", gameOver.ScoreText.text);
            Assert.Equal("120", gameOver.BestScoreText.text);
            Assert.Equal(120, Get<IApplicationModel>().HighScore);

            gameOver.HomeButton.onClick.Invoke();
            Frames(1f);

            Assert.Null(View<GameOverView>());
            Assert.Null(View<IngameView>());
            Assert.Null(Object.FindObjectOfType<GameBootstrap>());
            Assert.True(View<MainView>().gameObject.activeSelf);
            Assert.Equal("2", View<MainView>().LevelText.text);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
