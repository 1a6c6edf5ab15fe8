/*
 * Checks the two ways a round is picked up again: relaunching the app on the same stored data, and
 * leaving through the pause menu to the home screen. In both cases the placed tile comes back
 * where it was, and the game count stays at 1.
 */
using System.Linq;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class ResumeTests : GameTest
    {
        [Fact]
        public void AGameSavedAfterATurnIsResumedOnTheNextStart()
        {
            Play();
            var placed = Tray()[0].Tile;
            Drag(Tray()[0], Cell(2, 2).transform.position);
            // The hand left after the drop, in tray order, kept to compare after the relaunch.
            var hand = Tray().Select(t => t.Tile).ToArray();

            // The app is closed and started again on the same device data.
            Relaunch(3f);
            PressPlay();

            Assert.Equal(placed, Get<IGridModel>().GetCell(2, 2).Type);
            Assert.Equal(placed, Cell(2, 2).Tile.Tile);
            Assert.Equal(hand, Tray().Select(t => t.Tile));
            // Still 1, so resuming is not counted as a new game.
            Assert.Equal(1, Get<IApplicationModel>().GameCount);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void AGameLeftForTheMenuIsResumedOnTheNextPlay()
        {
            Play();
            var placed = Tray()[0].Tile;
            Drag(Tray()[0], Cell(2, 2).transform.position, 0.1f);

            View<IngameView>().PauseButton.onClick.Invoke();
            Frames(0.5f);
            View<PauseView>().HomeButton.onClick.Invoke();
            Frames(0.5f);
            // Leaving for home destroys the game instance, so the tile seen after PressPlay must
            // come from a rebuilt game.
            Assert.Null(Get<IApplicationModel>().GameInstance);
            PressPlay();

            Assert.Equal(placed, Cell(2, 2).Tile.Tile);
            Assert.Equal(1, Get<IApplicationModel>().GameCount);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
