/*
 * Drives the leaderboard screens from the main menu through the real leaderboard requests. The
 * helpers post other players' scores to the leaderboard server with a signed form, open the
 * leaderboards panel and wait for its first load, log in through the Facebook tab, and flatten a
 * list's rows into short strings so a whole list can be compared at once. Tests that read server
 * data post scores and set the stored high score before booting, then let enough time pass for the
 * app's own report and fetch to finish. Tests that change CultureInfo.CurrentCulture put it back
 * and clear cached culture data in finally, so later tests see the original region.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Main.Scripts;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Services.Signals;
using Assets.Main.Scripts.Services.VOs;
using Assets.Main.Scripts.Views;
using Assets.Main.Scripts.Views.LeaderboardViews;
using Facebook.Unity;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Main
{
    public class LeaderboardTests : ProgramTest
    {
        // Another player's client posting its high score to the leaderboard server, as LeaderboardService does.
        internal static void PostScore(string id, string name, int score, string country)
        {
            // The empty photo field is posted but is not part of the hash below, while id, name,
            // score and country are.
            var form = new WWWForm();
            form.AddField("id", id);
            form.AddField("name", name);
            form.AddField("score", score.ToString());
            form.AddField("country", country);
            form.AddField("photo", "");
            // MD5 runs over the UTF-8 text of id, name, score and country, in that order, joined
            // with fixed literal pieces. A field added to or changed in the form must be changed
            // in this string the same way.
            var hash = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("The" + id + "D" + name + "G" + score + "ga" + country + "me"));
            // The "x2" format writes each byte as two lowercase hex digits, so the 16-byte hash
            // becomes a 32-character string.
            form.AddField("hash", string.Concat(hash.Select(b => b.ToString("x2"))));
            // WWW sends the form as a POST. A null error means the request went through, so a
            // failed post fails the test here rather than later as a missing row.
            Assert.Null(new WWW("http://leaderboard.example/api/Highscore", form).error);
        }

        // Opens the leaderboards from the main menu and lets them load.
        private LeaderboardView OpenLeaderboards()
        {
            var menu = View<MainView>();
            menu.LeaderboardsButton.onClick.Invoke();
            // One second of frames lets the panel open and its first fetch return before the view
            // is read.
            Frames(1f);
            // The leaderboard panel is a child object of the main menu and not a view of its own,
            // so it is reached through MainView.Leaderboards.
            return menu.Leaderboards.GetComponent<LeaderboardView>();
        }

        // Logs in with the Facebook tab's button and waits for the login and what follows it.
        private static void LogInToFacebook(LeaderboardView view)
        {
            view.FacebookButton.onClick.Invoke();
            // Six seconds covers the login callback and the steps after it, such as the reward,
            // the name lookup and the user record update that the Facebook tests check.
            Frames(6f);
        }

        // The rows of a leaderboard list as shown: "order name score", "-" for a separator, "invite" for the invite row.
        internal static string[] Rows(Transform content)
        {
            // Each child of content must carry a LeaderboardItemView. The separator check comes
            // before the invite check, so a row with both active reads "-". A normal row with
            // order 1, name Ann and score 1000 becomes "1 Ann 1000".
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<LeaderboardItemView>())
                .Select(r => r.Seperator.activeSelf ? "-" : r.InviteContainer.activeSelf ? "invite" : r.OrderText.text + " " + r.NameText.text + " " + r.ScoreText.text)
                .ToArray();
        }

        [Fact]
        public void TheGlobalTabRanksThePostedScoresAndPinsThePlayer()
        {
            // The stored high score of 120 is the player's own. With no name set, it shows as
            // "Anonym".
            PlayerPrefs.SetInt("_HighScore", 120);
            for (var i = 1; i <= 4; i++)
            {
                PostScore("p" + i, "Player " + i, 1000 * i, "DE");
            }
            // Sixty-one seconds lets the first report's default one-minute wait run out, so the
            // player's 120 reaches the server before the list is opened.
            Boot(61f);

            var view = OpenLeaderboards();

            Assert.False(view.GlobalLoading.activeSelf);
            // The four posted scores come back sorted from highest to lowest, and the player's 120
            // follows at order 5.
            Assert.Equal(new[] { "1 Player 4 4000", "2 Player 3 3000", "3 Player 2 2000", "4 Player 1 1000", "5 Anonym 120" }, Rows(view.GlobalScroller.content));
            Assert.True(view.GlobalMineContainer.gameObject.activeSelf);
            // The row at child index 1 of the pinned container carries the player's rank.
            Assert.Equal("5", view.GlobalMineContainer.GetChild(1).GetComponent<LeaderboardItemView>().OrderText.text);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void ARowRedrawnForAnotherPlayerShowsThatPlayersPhotoAndNoEarlierFlag()
        {
            Boot(2f);
            var view = OpenLeaderboards();
            // Dispatching the ready signal fills the global list directly, without a server round
            // trip.
            Get<LeaderboardReadySignal>().Dispatch(LeaderboardType.Global, new[]
            {
                new LeaderboardEntryVO { Name = "Ann", Score = "900", Order = "1", Country = "DE", PhotoUrl = "https://photos.example/ann.png" }
            });
            Frames(0.5f);
            var row = view.GlobalScroller.content.GetChild(0).GetComponent<LeaderboardItemView>();
            var photo = row.ProfilePicture.texture;
            Assert.NotNull(photo);
            Assert.True(row.FlagContainer.activeSelf);

            // Setting a new VO on the same row and dispatching UpdatedSignal redraws a reused row.
            // Ben's entry has no Country, so the flag must be hidden.
            row.VO = new LeaderboardEntryVO { Name = "Ben", Score = "800", Order = "2", PhotoUrl = "https://photos.example/ben.png" };
            row.UpdatedSignal.Dispatch();
            Frames(0.5f);

            Assert.NotNull(row.ProfilePicture.texture);
            // NotSame shows that Ben's photo was loaded, not Ann's texture left in place.
            Assert.NotSame(photo, row.ProfilePicture.texture);
            Assert.False(row.FlagContainer.activeSelf);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void TheCountryTabListsThePlayersOfTheDevicesRegion()
        {
            var culture = CultureInfo.CurrentCulture;
            // With en-GB current, the device region is GB, so only the GB score and the player's
            // own row belong on the country tab.
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            culture.ClearCachedData(); // so that the region follows the culture
            try
            {
                PlayerPrefs.SetInt("_HighScore", 120);
                PostScore("p1", "Ann", 1000, "GB");
                PostScore("p2", "Ben", 2000, "DE");
                Boot(61f);
                var view = OpenLeaderboards();

                view.CountryButton.onClick.Invoke();
                Frames(1f);

                Assert.False(view.CountryLoading.activeSelf);
                // Ben's DE score is left out, and the player follows Ann at order 2.
                Assert.Equal(new[] { "1 Ann 1000", "2 Anonym 120" }, Rows(view.CountryScroller.content));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                culture.ClearCachedData();
            }
        }

        /// <summary>
        /// In the first case, -1 is rejected and the default 60 seconds applies. In the second, a
        /// culture-dependent parse under de-DE would read "1.5" as 15, so seeing the post within 2
        /// seconds shows that it was read as one and a half.
        /// </summary>
        [Theory]
        [InlineData("", "-1", 60f)] // a wait below zero: the default minute
        [InlineData("de-DE", "1.5", 2f)] // a decimal wait on a device that writes decimals with a comma
        public void ANewHighScoreIsPostedAtTheConfiguredWait(string device, string wait, float seconds)
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(device);
            culture.ClearCachedData(); // so that the region follows the culture
            try
            {
                Boot();
                // Every current remote config value is copied as a string, so SetDefaults keeps
                // the other keys while only the high score wait changes.
                var config = FirebaseRemoteConfig.GetKeysByPrefix("").ToDictionary(k => k, k => (object)FirebaseRemoteConfig.GetValue(k).StringValue);
                config[FirebaseConstants.RemoteConfig.Leaderboard.HighscoreSeconds] = wait;
                FirebaseRemoteConfig.SetDefaults(config);
                Frames(60f); // the first report's wait, read at the start, runs out

                // A higher HighScore schedules the next report, which uses the wait from the
                // changed config.
                Get<IApplicationModel>().HighScore = 500;
                Frames(seconds);

                // The server's answer for the player's advertising id must hold the reported score
                // as a JSON string field.
                var board = new WWW("http://leaderboard.example/api/Leaderboard?id=" + Get<IApplicationModel>().AdvertisingId).text;
                Assert.Contains("\"Score\":\"500\"", board);
                Assert.Empty(PlayerLoop.Errors);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                culture.ClearCachedData();
            }
        }

        [Fact]
        public void TheFacebookTabLogsInOnceWithItsRewardAndTheUsersName()
        {
            Boot(2f);
            var view = OpenLeaderboards();
            // Before login, the tab offers a reward of 50 diamonds.
            Assert.True(view.FacebookDiamond.gameObject.activeSelf);
            Assert.Equal("+50", view.FacebookRewardText.text);

            LogInToFacebook(view);

            Assert.True(FB.IsLoggedIn);
            Assert.Equal(1, PlayerPrefs.GetInt("_Facebook"));
            // The diamond total includes the 50-diamond login reward, and the offer then
            // disappears.
            Assert.Equal(250, Get<IApplicationModel>().Diamonds);
            Assert.False(view.FacebookDiamond.gameObject.activeSelf);
            Assert.Equal("Local Player", Get<IUserDetailsModel>().Name);
            // The Firebase user record must hold the Facebook user id and the name fetched after
            // login.
            var record = (Dictionary<string, object>)Get<IFirebaseService>().UserDatabase.GetValueAsync().Result.Value;
            Assert.Equal(AccessToken.CurrentAccessToken.UserId, record["facebook"]);
            Assert.Equal("Local Player", record["name"]);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void AFacebookLoginKeptFromAnEarlierLaunchCompletesAtStartup()
        {
            // An earlier launch logged in with every permission, and the SDK has kept that login.
            PlayerPrefs.SetInt("_Facebook", 1);
            // Logging in before Boot leaves a current access token, and startup finds it together
            // with the _Facebook flag.
            FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends", "publish_actions" });
            Boot(3f);

            Assert.Equal("Local Player", Get<IUserDetailsModel>().Name);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void InvitingPickedFriendsFromTheFacebookTabRewardsOnce()
        {
            // Bob is a friend with a score, so he is listed after the invite row.
            FB.Users["100000000000002"] = "Bob";
            FB.Scores["100000000000002"] = 3000;
            Boot(2f);
            var view = OpenLeaderboards();
            LogInToFacebook(view);
            var diamonds = Get<IApplicationModel>().Diamonds;

            Assert.Equal(new[] { "invite", "1 Bob 3000" }, Rows(view.FacebookScroller.content));
            // The invite row is the first child and is pressed as a Button.
            var invite = view.FacebookScroller.content.GetChild(0).GetComponent<Button>();
            invite.onClick.Invoke();
            FB.ChooseRecipients("100000000000003", "100000000000004");
            Frames(2f);
            invite.onClick.Invoke();
            FB.ChooseRecipients("100000000000005");
            Frames(2f);

            // Both invites go out, but the 20-diamond reward is paid only once, and the
            // _FacebookInvite key records that it was paid.
            Assert.Equal(2, FB.Requests.Count);
            Assert.Equal(diamonds + 20, Get<IApplicationModel>().Diamonds);
            Assert.True(PlayerPrefs.HasKey("_FacebookInvite"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
