/*
 * Checks notification handling. At startup, the OneSignal service gets a player id and tags for
 * diamonds, the advertising id and the max level, and it stays promptable. After reaching level
 * five in a game and closing the badge overlay, a prompt appears; accepting it authorizes
 * notifications, pays 20 diamonds and tags the new high score.
 */
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class NotificationTests : IngameTest
    {
        [Fact]
        public void StartupInitsOneSignalWithoutPromptAndTagsThePlayer()
        {
            Boot(1f);

            var oneSignal = Get<IOneSignalService>();
            var model = Get<IApplicationModel>();
            Assert.False(string.IsNullOrEmpty(oneSignal.PlayerId));
            Assert.True(oneSignal.IsPromptable);
            Assert.Equal(model.Diamonds.ToString(), OneSignal.Tags["diamonds"]);
            Assert.Equal(model.AdvertisingId, OneSignal.Tags["idfa"]);
            Assert.Equal("1", OneSignal.Tags["maxlevel"]);
        }

        [Fact]
        public void ReachingLevelFiveAsksForNotificationsAndYesRewards()
        {
            Play();
            // The score of 600 is given through the player's record, and one second lets it arrive
            // before the badge overlay is closed.
            GiftScore(600, 1f);
            View<BadgeView>().OverlayButton.onClick.Invoke();
            Frames(5f);

            var prompt = View<NotificationPromptView>();
            Assert.Equal("NOTIFICATIONS", prompt.TitleText.text);
            Assert.Equal("+20", prompt.YesButtonRewardText.text);
            var diamonds = Get<IApplicationModel>().Diamonds;
            prompt.YesButton.onClick.Invoke();
            Frames(3f);

            Assert.Null(View<NotificationPromptView>());
            Assert.True(Get<IOneSignalService>().IsAuthorized);
            Assert.Equal(diamonds + 20, Get<IApplicationModel>().Diamonds);
            Assert.Equal("600", OneSignal.Tags["highscore"]);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
