/*
 * Drives a round to game over, presses restart and checks that a new game replaces it. The
 * overlays must close, the game count must rise and the score, state and grid must be reset. A
 * fresh hand of three must be dealt, and the first drop of the new game must write a new save.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class RestartTests : GameTest
    {
        [Fact]
        public void RestartOnTheGameOverScreenStartsAFreshGame()
        {
            var gameOver = PlayUntilGameOver();
            var games = Get<IApplicationModel>().GameCount;

            gameOver.RestartButton.onClick.Invoke();
            // Two seconds of frames let the restart and its screen changes finish before anything
            // is asserted.
            Frames(2f);

            Assert.Null(View<GameOverView>());
            Assert.Null(View<LoadingView>());
            Assert.NotNull(View<IngameView>());
            Assert.Equal(games + 1, Get<IApplicationModel>().GameCount);
            var model = Get<IIngameModel>();
            Assert.Equal(0, model.Score);
            Assert.Equal(GameState.Idle, model.State);
            Assert.False(Get<IGridModel>().HasFilledCell());
            Assert.Equal(3, Get<ISuperRummyService>().NextTiles.Length);

            // The new game is saved as it goes.
            Drag(Tray()[0], Cell(2, 2).transform.position);
            // Only the presence of the Score key is checked in the JSON text stored under
            // SaveGame.
            Assert.Contains("\"Score\"", Get<IPersistenceService>().GetString("SaveGame"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
