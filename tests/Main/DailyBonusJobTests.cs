/*
 * Checks the daily bonus window on the menu of a first launch: it shows day 1 with +10, day 2 to
 * its right and no day to its left. Closing it pays the ten diamonds, taking the starting total of
 * 200 to 210, and stores day 2 as the next day.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class DailyBonusJobTests : ProgramTest
    {
        [Fact]
        public void TheMenuOffersTheFirstDayAndClosingItPaysAndMovesToTheNextDay()
        {
            Boot(11f);
            var bonus = View<DailyBonusView>();
            Assert.Equal("Daily Bonus", bonus.TitleText.text);
            Assert.Equal("Day 1", bonus.ItemDayText.text);
            Assert.Equal("+10", bonus.ItemRewardText.text);
            Assert.Equal("Day 2", bonus.ItemRightDayText.text);
            Assert.False(bonus.ItemLeftDayText.gameObject.activeInHierarchy);

            bonus.CloseButton.onClick.Invoke();
            Frames(2f);
            Assert.Null(View<DailyBonusView>());
            Assert.Equal(210, Get<IApplicationModel>().Diamonds);
            Assert.Equal(2, Get<IPersistenceService>().GetInt("DailyBonusDay", 0));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
