/*
 * Drives the pause screen from a running game, where Press reports whether a tile press still
 * reaches the board. Continue gives input back. Info and its close keep the game paused. Home
 * returns to the menu with the level kept. Restart finishes at once when no interstitial is
 * loaded, and from level 20 it waits for the interstitial, still finishing only one restart per
 * press.
 */
using Assets.Core.AdService;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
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
            // While the pause is open, a tile press must not reach the board.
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
            // The menu keeps level 3, the level gifted before the pause.
            Assert.Equal("3", View<MainView>().LevelText.text);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void RestartFromThePauseWaitsForItsInterstitialPastAnotherAdsEndAndFinishesOnce()
        {
            var restarts = 0;
            var ingame = Play();
            Get<GameRestartedSignal>().AddListener(() => restarts++);
            // No interstitial is loaded below level 20: the restart finishes at once.
            ingame.PauseButton.onClick.Invoke();
            Frames(0.6f);
            View<PauseView>().RestartButton.onClick.Invoke();
            Frames(2f);
            Assert.Equal(1, restarts);

            // From level 20 one is loaded, and the restart shows it; the banner closes while it shows.
            GiftLevel(20);
            Frames(1f);
            // Hiding the banner as soon as an ad starts showing makes another ad end during the
            // interstitial. The restart must wait past that for its own interstitial.
            Get<AdShowingSignal>().AddOnce(type => Get<IAdService>().Hide(AdType.Banner));
            View<IngameView>().PauseButton.onClick.Invoke();
            Frames(0.6f);
            View<PauseView>().RestartButton.onClick.Invoke();
            Frames(2f);

            // One interstitial was shown, the loading view is gone, the game view is back, and the
            // listener counted exactly one more restart.
            Assert.Equal(1, Get<IFirebaseService>().ShownInterstitialCount);
            Assert.Null(View<LoadingView>());
            Assert.NotNull(View<IngameView>());
            Assert.Equal(2, restarts);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
