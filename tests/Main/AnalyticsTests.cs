using Assets.Main.Scripts.Views;
using Fabric.Answers;
using Firebase.Analytics;
using Xunit;

namespace Tests.Main
{
    public class AnalyticsTests : ProgramTest
    {
        [Fact]
        public void OpeningAndClosingTheShopTracksTheScreens()
        {
            Boot(1f);
            var menu = View<MainView>();

            menu.InAppPurchaseButton.onClick.Invoke();
            Frames(0.5f);
            Assert.Equal("IAPView", FirebaseAnalytics.Screen);
            Assert.Contains(Answers.Events, e => e.Key == "main_iap_view");

            View<IAPView>().CloseButton.onClick.Invoke();
            Frames(1f);
            Assert.Equal("MainView", FirebaseAnalytics.Screen);
        }
    }
}
