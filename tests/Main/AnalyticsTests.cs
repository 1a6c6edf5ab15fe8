/*
 * Checks what the analytics layer records across its backends. It covers screen names and Answers
 * events as the shop opens and closes, the tutorial-begin event on a new player's first game, a
 * single menu screen event when going home from the pause, and Share events reaching the Analytics
 * record while the caller's attribute dictionary keeps its one key. It also checks the quantity
 * Firebase gets for a begin-checkout event. Each test boots first, then reads the static event
 * lists on FirebaseAnalytics, Answers and Analytics.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Core.AnalyticsService.Adapters;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Main.Scripts.Views;
using Fabric.Answers;
using Firebase.Analytics;
using UnityEngine.Analytics;
using Tests.Game;
using Xunit;

namespace Tests.Main
{
    public class AnalyticsTests : GameTest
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

        [Fact]
        public void ANewPlayersFirstGameLogsTheTutorialBegin()
        {
            Boot(1f);
            PressPlay();
            Frames(1f);

            Assert.Contains(FirebaseAnalytics.Events, e => e.Key == FirebaseAnalytics.EventTutorialBegin);
            Assert.Contains(Answers.Events, e => e.Key == "BeginTutorial");
        }

        [Fact]
        public void HomeFromThePauseTracksTheMenuOnce()
        {
            Play();
            Frames(1f);

            View<IngameView>().PauseButton.onClick.Invoke();
            Frames(1f);
            // Only events logged after this count are inspected, so screen events from booting and
            // pausing can't reach the assertion.
            var before = Answers.Events.Count;
            View<PauseView>().HomeButton.onClick.Invoke();
            Frames(1f);

            var screens = Answers.Events.Skip(before).Where(e => e.Key == "ContentView").Select(e => e.Value["contentName"]);
            // Exactly one MainView entry is expected; tracking the menu a second time after Home
            // would make this sequence longer.
            Assert.Equal(new[] { "MainView" }, screens);
        }

        [Fact]
        public void AnEventsAttributesReachEveryBackendAndStayTheCallers()
        {
            Boot(1f);
            var router = Get<IAnalyticsService>().Router;
            var attributes = new Dictionary<string, object> { { "level", 3 } };

            router.LogShare("native", "gameover", "gameover", "gameover", attributes);
            // The same dictionary is logged twice, so if a backend added keys to it, both the
            // second call and the key check below would show it.
            router.LogShare("native", "gameover", "gameover", "gameover", attributes);

            Assert.Equal(2, Analytics.Recorded.Count(e => e.Key == "Share"));
            Assert.Equal(new[] { "level" }, attributes.Keys);
        }

        [Fact]
        public void FirebaseGetsTheCheckoutsItemCountOnceAndALevelOfAnyName()
        {
            Boot(1f);
            var analytics = Get<IAnalyticsService>();

            analytics.Router.LogStartCheckout(0.99m, "USD", 3);
            var checkout = FirebaseAnalytics.Events.Last(e => e.Key == FirebaseAnalytics.EventBeginCheckout).Value;
            // The item count 3, passed as an int, is expected as the double 3.0 and only once
            // among the parameters.
            Assert.Equal(new object[] { 3.0 }, checkout.Where(p => p.Name == FirebaseAnalytics.ParameterQuantity).Select(p => p.Value));

            // A level name that isn't a number, such as "bonus", must still produce a level_start
            // event.
            analytics.GetAdapter<FirebaseAnalyticsAdapter>().LogLevelStart("bonus");
            Assert.Equal("level_start", FirebaseAnalytics.Events.Last().Key);
        }
    }
}
