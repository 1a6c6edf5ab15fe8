/*
 * Drops the first hand tile on the trash button. It checks that the tile is gone from the tray,
 * the hand and the board, and that one trash right is spent in both the model and its label.
 */
using System.Linq;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class TrashTests : GameTest
    {
        [Fact]
        public void ATileDroppedOnTheTrashIsDiscardedForATrashRight()
        {
            Play();
            var tile = Tray()[0];
            var ingame = View<IngameView>();

            Drag(tile, ingame.TrashButton.transform.position);

            // Unity's overloaded == treats a destroyed object as null, so this checks that the
            // tile view was destroyed.
            Assert.True(tile == null);
            Assert.Equal(2, Tray().Length);
            Assert.Equal(2, Get<ISuperRummyService>().NextTiles.Count(t => t != null));
            Assert.False(Get<IGridModel>().HasFilledCell());
            Assert.Equal(4, Get<IIngameModel>().TrashRightCount);
            Assert.Equal("4", ingame.TrashRightCountText.text);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
