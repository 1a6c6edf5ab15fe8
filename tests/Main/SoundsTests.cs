/*
 * Plays one matching move on a fixed board, then presses pause, checking the audio source's last
 * clip after each step: Match3 for the match and UiClick for the button.
 */
using Assets.Core.AudioService.Models.Interfaces;
using Assets.Main.Scripts.Views;
using Tests.Game;
using Xunit;

namespace Tests.Main
{
    public class SoundsTests : GameTest
    {
        [Fact]
        public void AMatchAndAButtonPressPlayTheirClips()
        {
            Play(Board("Y1 K7 B2",
                ". . R7 . .",
                ". . B7 . ."));
            var source = Get<IAudioModel>().Source;

            Drag(Tray()[1], Cell(2, 2).transform.position, 3f);
            Assert.Equal("Match3", source.lastClip.name);

            View<IngameView>().PauseButton.onClick.Invoke();
            Assert.Equal("UiClick", source.lastClip.name);
        }
    }
}
