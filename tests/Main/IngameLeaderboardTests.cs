using System.Linq;
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class IngameLeaderboardTests : IngameTest
    {
        // The popup's rows as "order name score", in text order.
        private static string[] Rows(IngameLeaderboardView popup)
        {
            return Enumerable.Range(0, popup.ItemContainer.childCount).Select(i => popup.ItemContainer.GetChild(i).GetComponent<IngameLeaderboardItemView>())
                .Select(r => r.OrderText.text + " " + r.NameText.text + " " + r.ScoreText.text).OrderBy(r => r).ToArray();
        }

        // Other players' scores are posted; then a returning player with a high score of 500 launches the app and stays
        // on the menu a minute, until that score is reported.
        private void LaunchAmong(params (string Name, int Score, string Country)[] players)
        {
            PlayerPrefs.SetInt("_HighScore", 500);
            for (var i = 0; i < players.Length; i++)
            {
                LeaderboardTests.PostScore("p" + (i + 1), players[i].Name, players[i].Score, players[i].Country);
            }
            Boot(61f);
            TutorialFinished(Get<IPersistenceService>(), true);
        }

        [Fact]
        public void TheInGameButtonShowsThePlayerAmongTheNeighbouringRanks()
        {
            LaunchAmong(("Ann", 1000, "DE"), ("Ben", 400, "DE"), ("Cem", 300, "TR"), ("Dan", 200, "DE"), ("Eve", 100, "DE"));
            View<MainView>().LeaderboardsButton.onClick.Invoke();
            Frames(1f);
            PressPlay();

            View<IngameView>().IngameLeaderboardButton.onClick.Invoke();
            Frames(1f);

            var popup = View<IngameLeaderboardView>();
            Assert.Equal(new[] { "1 Ann 1000", "2  500", "3 Ben 400", "4 Cem 300", "5 Dan 200" }, Rows(popup));

            popup.OverlayButton.onClick.Invoke();
            Frames(2f);
            Assert.Null(View<IngameLeaderboardView>());
            Assert.True(View<IngameView>().IngameLeaderboardButton.interactable);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void WhenAnotherPlayerPassesThePopupShowsTheNewRanking()
        {
            LaunchAmong(("Ann", 1000, "DE"), ("Bea", 900, "DE"), ("Cal", 800, "DE"), ("Dan", 200, "DE"));
            PressPlay();
            // The in-game timer loads the ranking every five minutes: the first load finds the player at #4.
            Wait(245f);
            Assert.Null(View<IngameLeaderboardView>());

            LeaderboardTests.PostScore("p5", "Zoe", 600, "DE");
            Wait(300f);

            var popup = View<IngameLeaderboardView>();
            Assert.Equal(new[] { "2 Bea 900", "3 Cal 800", "4 Zoe 600", "5  500", "6 Dan 200" }, Rows(popup));
        }
    }
}
