/*
 * Plays until game over and presses Share. It checks for a single native share with its text, the
 * screenshot path under the persistent data path, a link and a title. It also checks that the
 * screenshot file exists, that the buttons come back with the share logo hidden, and that a Share
 * analytics event is logged.
 */
using System.IO;
using Assets.Main.Scripts.Views;
using Assets.Plugins;
using Fabric.Answers;
using Tests.Game;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class ShareTests : GameTest
    {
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
