using System.Collections.Generic;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class MatchTests : GameTest
    {
        [Fact]
        public void ThreeTilesInARunAreMatchedScoredAndTheScoreShown()
        {
            Play(Saved(new Dictionary<(int, int), TileVO>
            {
                { (1, 2), TileVO.Normal(TileColor.Yellow, 3) },
                { (2, 2), TileVO.Normal(TileColor.Yellow, 4) }
            }, TileVO.Normal(TileColor.Yellow, 5), TileVO.Normal(TileColor.Red, 9), TileVO.Normal(TileColor.Blue, 7)));

            Drag(Tray()[0], Cell(3, 2).transform.position, 3f);

            Assert.False(Get<IGridModel>().HasFilledCell());
            Assert.True(Cell(2, 2).Tile == null);
            // Level 1 times three matched tiles.
            Assert.Equal(3, Get<IIngameModel>().Score);
            Assert.Equal("3", Get<IViewManagerService>().GetOnly<IngameView>().ScoreText.text);
            Assert.Equal(3, Get<IApplicationModel>().HighScore);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
