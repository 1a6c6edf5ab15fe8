using System.Collections.Generic;
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class ChallengeTests : ProgramTest
    {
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

            var news = Get<IViewManagerService>().GetOnly<ChallengeLoseView>();
            Assert.Equal("Bob\npassed you!", news.DescriptionText.text);
            Assert.Equal("3100", news.WinnerScoreText.text);
            Assert.Equal("Local Player", news.LoserNameText.text);

            news.PlayNowButton.onClick.Invoke();
            Frames(2f);

            Assert.Null(Get<IViewManagerService>().GetOnly<ChallengeLoseView>());
            Assert.NotNull(Get<IApplicationModel>().GameInstance);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
