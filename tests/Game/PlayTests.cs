/*
 * Checks that pressing play builds the game object, counts one game, closes the loading screen and
 * shows the ingame screen with a zero score.
 */
using Assets.Game.Scripts.Views;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class PlayTests : GameTest
    {
        [Fact]
        public void PlayCreatesTheGameAndShowsTheIngameScreen()
        {
            Play();

            var app = Get<IApplicationModel>();
            Assert.Equal("Game", app.GameInstance.name);
            Assert.Equal(1, app.GameCount);
            Assert.Equal("0", View<IngameView>().ScoreText.text);
            Assert.Null(View<LoadingView>());
            // 25 tile views, one for each cell of the 5 by 5 grid.
            Assert.Equal(25, Object.FindObjectsOfType<GridTileView>().Length);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
