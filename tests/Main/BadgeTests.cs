/*
 * Checks that reaching level ten opens the badge window with the level, the reward from
 * IBadgeModel and its title. After about four seconds the window must be gone and the diamond
 * total must have grown by exactly that reward.
 */
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class BadgeTests : IngameTest
    {
        [Fact]
        public void LevelTenShowsItsBadgeAndPaysItsReward()
        {
            Play();
            var diamonds = Get<IApplicationModel>().Diamonds;
            var reward = Get<IBadgeModel>().GetReward(10);
            GiftLevel(10);
            var badge = View<BadgeView>();
            Assert.Equal("10", badge.LevelText.text);
            Assert.Equal("+" + reward, badge.AmountText.text);
            Assert.Equal("Level Up", badge.TitleText.text);

            Frames(4f);
            Assert.Null(View<BadgeView>());
            Assert.Equal(diamonds + reward, Get<IApplicationModel>().Diamonds);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
