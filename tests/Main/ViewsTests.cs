/*
 * Opens the program's views through the code paths the program itself uses. Opened checks each
 * step: it runs frames, then requires the view to be active and no errors to be logged. The main
 * menu test visits the leaderboards, the shop with a purchase alert, a challenge notification and
 * the daily bonus. The game test sets the score from GetLevelScore(10), then walks the level-up
 * windows, the shop tabs, a booster with no diamonds, the in-game leaderboard, a challenge and
 * game over, and ends at the checkpoint offer. Each step closes what the step before it opened, so
 * the order matters.
 */
using System.Collections.Generic;
using Assets.Core.OneSignalService;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Enums;
using Assets.Game.Scripts.SuperRummyService.Models.Interfaces;
using Assets.Game.Scripts.SuperRummyService.Services.Signals;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Services.Signals;
using Assets.Main.Scripts.Services.VOs;
using Assets.Main.Scripts.Views;
using Assets.Main.Scripts.Views.LeaderboardViews;
using Tests.Game;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    /// <summary>Each view opens through the code that opens it in the program, without an error.</summary>
    public class ViewsTests : ProgramTest
    {
        private T Opened<T>(float seconds = 0.5f) where T : MonoBehaviour
        {
            Frames(seconds);
            var view = View<T>();
            // != uses Unity's equality, so a destroyed view fails this check as well as a missing
            // one.
            Assert.True(view != null && view.gameObject.activeInHierarchy, typeof(T).Name + " is not open");
            Assert.Empty(PlayerLoop.Errors);
            return view;
        }

        // The push a friend's game sends when it passes the player (UserToUserChallengeNotificationCommand).
        private void NotifyChallenge()
        {
            // The "other_" keys describe the friend who passed the player, and the plain keys
            // describe the player. Ann's order 4 is ahead of the player's 5.
            var data = new Dictionary<string, object>
            {
                { "type", "challenge" }, { "other_name", "Ann Lee" }, { "other_order", "4" }, { "other_score", "900" },
                { "other_firstletters", "AL" }, { "other_photo", "https://photos.example/ann.png" }, { "name", "Me" }, { "order", "5" },
                { "score", "800" }, { "firstletters", "M" }, { "photo", "" }
            };
            // The same push opens ChallengeLoseView on the menu and ChallengeView during a game.
            Get<OneSignalNotificationSignal>().Dispatch(new OSNotification { payload = new OSNotificationPayload { additionalData = data } }, false);
        }

        private IngameView StartGame()
        {
            Boot(1f);
            // A returning player: the tutorial is done.
            GameTest.TutorialFinished(Get<IPersistenceService>());
            View<MainView>().PlayButton.onClick.Invoke();
            // The loading view must show right after Play and be gone once the game view is open.
            Assert.NotNull(View<LoadingView>());
            var ingame = Opened<IngameView>(1f);
            Assert.Null(View<LoadingView>());
            return ingame;
        }

        [Fact]
        public void TheMainMenuOpensItsLeaderboardsShopAndPopups()
        {
            Boot(1f);
            var menu = View<MainView>();

            menu.LeaderboardsButton.onClick.Invoke();
            var leaderboards = Opened<MainView>().Leaderboards.GetComponent<LeaderboardView>();
            Assert.True(leaderboards.gameObject.activeSelf);
            Get<LeaderboardReadySignal>().Dispatch(LeaderboardType.Global, new[]
            {
                new LeaderboardEntryVO { Name = "Ann Lee", Score = "900", Order = "1", Country = "DE" },
                new LeaderboardEntryVO { Name = "Me", Score = "800", Order = "5", IsMine = true }
            });
            Opened<MainView>();
            // Two entries yield three rows, so the list adds one row of its own beyond the
            // entries.
            Assert.Equal(3, leaderboards.GlobalScroller.content.childCount);
            // Ann's DE country must load a flag texture.
            Assert.IsType<Texture2D>(leaderboards.GlobalScroller.content.GetChild(0).GetComponent<LeaderboardItemView>().FlagPicture.texture);

            menu.InAppPurchaseButton.onClick.Invoke();
            var shop = Opened<IAPView>();
            shop.BuyButton1K.onClick.Invoke();
            // Buying the 1K pack ends in an alert, which is closed before the shop.
            Opened<AlertView>().CloseButton.onClick.Invoke();
            shop.CloseButton.onClick.Invoke();

            NotifyChallenge();
            Opened<ChallengeLoseView>().CloseButton.onClick.Invoke();

            // The daily bonus is offered once ten seconds of the session have passed; closing it gives the diamonds.
            Opened<DailyBonusView>(9f).CloseButton.onClick.Invoke();
            // Closing the daily bonus opens the reward view almost at once.
            Opened<RewardView>(0.1f);
        }

        [Fact]
        public void TheGameOpensItsLevelUpWindowsShopsLeaderboardAndGameOver()
        {
            var ingame = StartGame();

            var model = Get<IIngameModel>();
            // Setting the score opens the level-up chain in order: badge, checkpoint, notification
            // prompt and how-to, each with its own wait.
            model.Score = model.GetLevelScore(10);
            Opened<BadgeView>();
            Opened<CheckpointIngameView>(4f).CloseButton.onClick.Invoke();
            Opened<NotificationPromptView>(1.5f).CloseButton.onClick.Invoke();
            Opened<HowToView>(1.5f).CloseButton.onClick.Invoke();
            Frames(1f);

            ingame.TrashButton.onClick.Invoke();
            var shop = Opened<IngameShopView>();
            // The trash and move buttons open the same shop on different tabs, and switching to
            // one tab hides the other.
            Assert.True(shop.TabTrash.activeSelf && !shop.TabMove.activeSelf);
            shop.TabMoveButton.onClick.Invoke();
            Assert.True(Opened<IngameShopView>().TabMove.activeSelf && !shop.TabTrash.activeSelf);
            shop.CloseButton.onClick.Invoke();
            ingame.MoveButton.onClick.Invoke();
            Assert.True(Opened<IngameShopView>().TabMove.activeSelf);
            View<IngameShopView>().CloseButton.onClick.Invoke();

            // With no diamonds, pressing a booster opens the offer to go to the shop.
            Act(() => Get<IApplicationModel>().Diamonds = 0);
            ingame.GetComponentInChildren<BoosterView>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Opened<GoShopView>().CloseButton.onClick.Invoke();

            Get<IngameLeaderboardReadySignal>().Dispatch(new[]
            {
                new LeaderboardEntryVO { Name = "Ann Lee", Score = "900", Order = "4" },
                new LeaderboardEntryVO { Name = "Me", Score = "800", Order = "5", IsMine = true }
            }, true);
            var leaderboard = Opened<IngameLeaderboardView>(1f);
            Assert.Equal(2, leaderboard.ItemContainer.childCount);
            Assert.NotNull(leaderboard.ItemContainer.GetChild(1).GetComponent<IngameLeaderboardItemView>());
            leaderboard.OverlayButton.onClick.Invoke();

            NotifyChallenge();
            var challenge = Opened<ChallengeView>(1f);
            Assert.IsType<Texture2D>(challenge.BottomProfilePicture.texture);
            challenge.CloseButton.onClick.Invoke();

            // The state is set to GameOver before the signal is dispatched, so the game over view
            // opens on a game that has already ended.
            model.State = GameState.GameOver;
            Get<GameOverSignal>().Dispatch();
            Opened<GameOverView>(3f).HomeButton.onClick.Invoke();

            // A new game offers to start from the checkpoint reached, now that a rewarded video is loaded.
            Opened<MainView>(1f).PlayButton.onClick.Invoke();
            Opened<CheckpointView>(1f);
        }
    }
}
