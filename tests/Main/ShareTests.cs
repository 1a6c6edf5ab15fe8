using System.IO;
using System.Linq;
using Assets.Game.Scripts.Views;
using Assets.Main.Scripts.Views;
using Assets.Plugins;
using Fabric.Answers;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class ShareTests : IngameTest
    {
        // Plays a game from the main menu: drops each tray tile on the first empty cell and closes the popups on the way,
        // until the grid is full and the game-over screen shows.
        private GameOverView PlayUntilGameOver()
        {
            Play();
            for (var drops = 0; drops < 60 && View<GameOverView>() == null; drops++)
            {
                if (View<DailyBonusView>() != null) View<DailyBonusView>().CloseButton.onClick.Invoke();
                if (View<HowToView>() != null) View<HowToView>().CloseButton.onClick.Invoke();
                if (View<BadgeView>() != null) View<BadgeView>().OverlayButton.onClick.Invoke();
                Frames(0.5f);
                var tile = Object.FindObjectsOfType<TileView>().FirstOrDefault(t => t.transform.parent != null && t.transform.parent.GetComponent<TileContainerView>() != null);
                var cell = Object.FindObjectsOfType<GridTileView>().FirstOrDefault(c => c.Cell != null && c.Cell.IsEmpty());
                if (tile == null || cell == null) continue;
                var target = Camera.main.WorldToScreenPoint(cell.transform.position) - new Vector3(0, 80, 0);
                Input.SetMouse(Camera.main.WorldToScreenPoint(tile.transform.position), true);
                Frames(0.1f);
                Input.SetMouse(target, true);
                Frames(0.1f);
                Input.SetMouse(target, false);
                Frames(1f);
            }
            return View<GameOverView>();
        }

        [Fact]
        public void SharingFromTheGameOverScreenSharesAScreenshot()
        {
            var gameOver = PlayUntilGameOver();

            gameOver.ShareButton.onClick.Invoke();
            Frames(0.5f);

            var share = Assert.Single(NativeShare.Shares);
            Assert.Equal(new[] { "Can you beat my score at #SuperRummy", Application.persistentDataPath + "/screenshot.png", "https://share.example/app", "Beat My Score!" }, share);
            Assert.True(File.Exists(share[1]));
            Assert.True(gameOver.ButtonContainer.activeSelf);
            Assert.False(gameOver.ShareLogo.activeSelf);
            Assert.Contains(Answers.Events, e => e.Key == "Share");
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
