/*
 * Plays a game for a returning player whose last rewarded video was an hour ago, after five
 * minutes on the menu so that the ad service can reload. The button pays 12 diamonds for a count
 * of 1. Watching once raises the count to 2, starts a two-minute cooldown and pays the 12 diamonds
 * once the video ends.
 */
using System;
using System.Globalization;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class RewardedVideoTests : IngameTest
    {
        [Fact]
        public void AReadyVideoPaysItsDiamondsAndStartsTheNextCooldown()
        {
            // The last video was an hour ago; the player stays on the menu past the ad service's five-minute reload pause.
            var ingame = Play(prefs =>
            {
                prefs.SetString("RewardedVideoLastWatch", DateTime.Now.AddHours(-1).ToString(CultureInfo.CurrentCulture));
                Wait(300f);
            });
            Assert.True(ingame.RewardedVideoButton.interactable);
            Assert.Equal("12", ingame.RewardedVideoButtonRewardText.text);
            var diamonds = Get<IApplicationModel>().Diamonds;

            ingame.RewardedVideoButton.onClick.Invoke();
            Frames(0.2f);
            Assert.False(ingame.RewardedVideoButton.interactable);
            Assert.True(ingame.RewardedTimerContainer.activeSelf);
            // With n = 2 the wait is 60 + 30 * 2 = 120 seconds, so 0.2 seconds after collecting
            // the timer reads "01:59".
            Assert.StartsWith("01:5", ingame.RewardedTimerText.text);
            Assert.Equal(2, Get<IPersistenceService>().GetInt("RewardedVideoCount", 0));
            Frames(2f);
            Assert.Equal(diamonds + 12, Get<IApplicationModel>().Diamonds);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
