using System.Collections.Generic;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.VOs;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class HintTests : GameTest
    {
        [Fact]
        public void DraggingATileHintsTheCellsWhereItWouldMatch()
        {
            Play(Saved(new Dictionary<(int, int), TileVO>
            {
                { (1, 2), TileVO.Normal(TileColor.Yellow, 3) },
                { (2, 2), TileVO.Normal(TileColor.Yellow, 4) }
            }, TileVO.Normal(TileColor.Yellow, 5), TileVO.Normal(TileColor.Red, 9), TileVO.Normal(TileColor.Blue, 7)));
            var tile = Tray()[0];
            var from = Camera.main.WorldToScreenPoint(tile.transform.position);

            Input.SetMouse(from, true);
            Frames(0.1f);
            Input.SetMouse(from + new Vector3(0, 100, 0), true);
            Frames(0.5f);

            var hinted = Cell(3, 2);
            Assert.Equal(hinted.BackgroundHintedColor, hinted.Background.color);
            Assert.Equal(Cell(0, 0).BackgroundDefaultColor, Cell(0, 0).Background.color);

            Input.SetMouse(from, false);
            Frames(0.5f);
            Assert.Equal(hinted.BackgroundDefaultColor, hinted.Background.color);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
