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

        [Fact]
        public void InfoFromThePauseKeepsTheGamePausedAndHomeLeavesForTheMenu()
        {
            Play();
            GiftLevel(3);
            View<IngameView>().PauseButton.onClick.Invoke();
            Frames(0.6f);
            View<PauseView>().InfoButton.onClick.Invoke();
            Frames(0.6f);
            View<InfoView>().CloseButton.onClick.Invoke();
            Frames(0.5f);
            Assert.Null(View<InfoView>());
            Assert.False(Press());

            View<PauseView>().HomeButton.onClick.Invoke();
            Frames(1f);
            Assert.Null(View<PauseView>());
            Assert.Null(View<IngameView>());
            Assert.True(View<MainView>().gameObject.activeInHierarchy);
            Assert.Equal("3", View<MainView>().LevelText.text);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
