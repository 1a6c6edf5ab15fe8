using System.Linq;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class DealTests : GameTest
    {
        [Fact]
        public void TheTrayIsDealtIntoItsThreeSlots()
        {
            Play();

            var tray = Tray();
            Assert.Equal(Get<ISuperRummyService>().NextTiles, tray.Select(t => t.Tile));
            var slots = View<IngameView>().TileContainers;
            Assert.Equal(3, tray.Length);
            for (var i = 0; i < 3; i++)
            {
                Assert.Equal((Vector2)slots[i].position, (Vector2)tray[i].transform.position);
            }
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
