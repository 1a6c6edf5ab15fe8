using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class PauseTests : IngameTest
    {
        [Fact]
        public void PauseButtonOpensThePauseAndContinueGivesTheTilesBack()
        {
            Play().PauseButton.onClick.Invoke();
            Frames(0.6f);
            var pause = View<PauseView>();
            Assert.Equal("Paused", pause.TitleText.text);
            Assert.False(Press());

            pause.ContinueButton.onClick.Invoke();
            Frames(0.5f);
            Assert.Null(View<PauseView>());
            Assert.True(Press());
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
