/*
 * Tests both sides of a Facebook friend challenge. In the first test, the local player scores past
 * a friend whose score is in the FB scores and whose Firebase member record links their Facebook
 * id to a OneSignal player id. The game must then show the challenge view and post a push to that
 * player id. In the second test, a challenge push arriving for this device opens the lose view,
 * and its Play Now button starts a game.
 */
using System.Collections.Generic;
using System.Threading;
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using Facebook.Unity;
using Firebase.Database;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class ChallengeTests : IngameTest
    {
        [Fact]
        public void PassingAFacebookFriendShowsTheChallengeAndPushesItToTheFriend()
        {
            PlayerPrefs.SetInt("_Facebook", 1);
            FB.Users["100000000000002"] = "Bob";
            // Bob starts above the local player, 300 to 100, so a score of 400 passes him.
            FB.Scores["100000000000002"] = 300;
            FB.Scores[FB.LocalUserId] = 100;
            // Bob's own app wrote his member record.
            FirebaseDatabase.DefaultInstance.RootReference.Child("/Members/bob-uid").UpdateChildrenAsync(new Dictionary<string, object>
            {
                { "facebook", "100000000000002" }, { "onesignal", "bob-player" }
            });
            Play();
            // Pushes are counted from here, so only one posted after the passing is looked at.
            var pushes = OneSignal.Posted.Count;
            // A score of 400 beats Bob's 300, which puts the local player at order 1 in the
            // challenge view.
            GiftScore(400, 2f);

            var challenge = View<ChallengeView>();
            Assert.Equal("Local Player", challenge.BottomNameText.text);
            Assert.Equal("1", challenge.BottomOrderText.text);
            Assert.Equal("Bob", challenge.TopNameText.text);
            // The friend's record is found in a plain ContinueWith, on a worker thread, so the push may come a moment later.
            Assert.True(SpinWait.SpinUntil(() => OneSignal.Posted.Count > pushes, 5000));
            // The newest push is the one for Bob; its data carries the passer's name and score as
            // strings, so 400 arrives as "400".
            var push = OneSignal.Posted[OneSignal.Posted.Count - 1];
            Assert.Equal(new List<string> { "bob-player" }, push["include_player_ids"]);
            var data = (Dictionary<string, object>)push["data"];
            Assert.Equal("Local Player", data["other_name"]);
            Assert.Equal("400", data["other_score"]);
            Assert.Equal("Bob", data["name"]);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void AFriendsChallengePushShowsTheNewsAndPlayNowStartsAGame()
        {
            Boot(2f);

            // The friend's app, having passed this player, posts the challenge to this device's player id.
            OneSignal.PostNotification(new Dictionary<string, object>
            {
                { "collapse_id", "challenge" },
                { "include_player_ids", new List<string> { Get<IOneSignalService>().PlayerId } },
                { "data", new Dictionary<string, object>
                    {
                        { "type", "challenge" },
                        { "other_name", "Bob" }, { "other_order", "1" }, { "other_score", "3100" }, { "other_firstletters", "BO" }, { "other_photo", "" },
                        { "name", "Local Player" }, { "order", "2" }, { "score", "3000" }, { "firstletters", "LP" }, { "photo", "" }
                    }
                }
            });
            Frames(1f);

            // The texts come from the push data: other_name and other_score belong to the one who
            // passed, and name belongs to this player.
            var news = View<ChallengeLoseView>();
            Assert.Equal("Bob\npassed you!", news.DescriptionText.text);
            Assert.Equal("3100", news.WinnerScoreText.text);
            Assert.Equal("Local Player", news.LoserNameText.text);

            news.PlayNowButton.onClick.Invoke();
            Frames(2f);

            Assert.Null(View<ChallengeLoseView>());
            Assert.NotNull(Get<IApplicationModel>().GameInstance);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
