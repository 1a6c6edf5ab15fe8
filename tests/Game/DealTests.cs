/*
 * Checks the dealt tray after Play. Its tiles are the service's NextTiles in order, one in each of
 * the three slots, and each tile shows just the cover art its kind calls for.
 */
using System.Linq;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.VOs;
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
                // Positions are compared as Vector2, so only x and y must match and depth may
                // differ.
                Assert.Equal((Vector2)slots[i].position, (Vector2)tray[i].transform.position);
            }
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void EachDealtTileShowsOnlyItsOwnCover()
        {
            var saved = Board("R5 B2 K3");
            // Hand slots 1 and 2 are replaced with an iced tile and a concrete tile before the
            // save is played.
            saved.SuperRummyService.NextTiles[1] = TileVO.Ice(TileColor.Blue, 2);
            saved.SuperRummyService.NextTiles[2] = TileVO.Concrete(TileColor.Black, 3);
            Play(saved);

            // Each tile becomes a four-character string with one digit per cover art, 1 where that
            // art is active.
            var covers = Tray().Select(t => string.Concat(new[] { t.Ice, t.Circle, t.ConcreteBroken, t.ConcreteSolid }
                .Select(art => art.gameObject.activeSelf ? "1" : "0")));
            // Ice, concrete circle, broken and solid concrete: none on the plain tile, ice on the iced one, broken and
            // solid on the concrete one at level 2.
            Assert.Equal(new[] { "0000", "1000", "0011" }, covers);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
