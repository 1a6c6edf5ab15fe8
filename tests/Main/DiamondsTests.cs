/*
 * Checks that given diamonds first fly as a reward view and are added only as it ends. Giving 30
 * on a total of 200 leaves the total at 200 after half a second. The total reaches 230 once the
 * view is gone at two seconds, and the menu text shows 230 a second later.
 */
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Models.VOs;
using Assets.Main.Scripts.Signals;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class DiamondsTests : ProgramTest
    {
        [Fact]
        public void GivenDiamondsFlyToTheCounterBeforeTheyAreAdded()
        {
            Boot(3f);
            var menu = View<MainView>();
            Get<GiveDiamondsSignal>().Dispatch(new GiveDiamondsVO { Diamonds = 30 });
            Frames(0.5f);
            Assert.NotNull(View<RewardView>());
            Assert.Equal(200, Get<IApplicationModel>().Diamonds);

            Frames(1.5f);
            Assert.Null(View<RewardView>());
            Assert.Equal(230, Get<IApplicationModel>().Diamonds);
            Frames(1f);
            Assert.Equal("230", menu.DiamondsText.text);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
