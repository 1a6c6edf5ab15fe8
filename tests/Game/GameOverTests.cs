/*
 * Checks game over on a full board. The state changes, the saved game is cleared and 120 is shown
 * as score and best score and kept as the high score. Home then tears the game down back to the
 * main menu.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class GameOverTests : GameTest
    {
        [Fact]
        public void AFullBoardEndsTheGameAndHomeGoesBackToTheMainMenu()
        {
            var gameOver = PlayUntilGameOver();

            Assert.Equal(GameState.GameOver, Get<IIngameModel>().State);
            Assert.Equal("", Get<IPersistenceService>().GetString("SaveGame"));
            Assert.NotNull(gameOver);
            Assert.Equal("120", gameOver.ScoreText.text);
            Assert.Equal("120", gameOver.BestScoreText.text);
            Assert.Equal(120, Get<IApplicationModel>().HighScore);

            gameOver.HomeButton.onClick.Invoke();
            Frames(1f);

            Assert.Null(View<GameOverView>());
            Assert.Null(View<IngameView>());
            // The game's bootstrap object is gone as well as its views.
            Assert.Null(Object.FindObjectOfType<GameBootstrap>());
            Assert.True(View<MainView>().gameObject.activeSelf);
            // The main menu shows level 2, the level the saved board was played at.
            Assert.Equal("2", View<MainView>().LevelText.text);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
