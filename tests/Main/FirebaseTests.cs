/*
 * Tests the Firebase service. After sign-in, the member record under the user's id holds the
 * model's diamonds, max level, advertising id and OneSignal id, and changes written to that record
 * flow back into the models and the menu. A user signed in at an earlier launch keeps their own
 * user id and record. The startup fetch fills the tile percentages from the remote config
 * defaults.
 */
using System.Collections.Generic;
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Main.Scripts;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Views;
using Firebase.Auth;
using Firebase.Database;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Tests.Main
{
    public class FirebaseTests : ProgramTest
    {
        [Fact]
        public void SignInWritesTheMemberRecordAndTakesInTheRecordsChanges()
        {
            Boot(3f);

            var firebase = Get<IFirebaseService>();
            var model = Get<IApplicationModel>();
            // A fresh sign-in uses the advertising id as the user id, which is also the key of the
            // member record.
            Assert.Equal(model.AdvertisingId, firebase.User.UserId);
            var record = (Dictionary<string, object>)FirebaseDatabase.DefaultInstance.RootReference
                .Child("/Members/" + firebase.User.UserId).GetValueAsync().Result.Value;
            // Database numbers come back as long, so the model's ints are cast before comparing.
            Assert.Equal((long)model.Diamonds, record["diamonds"]);
            Assert.Equal((long)model.MaxLevel, record["maxlevel"]);
            Assert.Equal(model.AdvertisingId, record["idfa"]);
            Assert.Equal(Get<IOneSignalService>().PlayerId, record["onesignal"]);
            Assert.Equal("", record["country"]);

            // Writing to the user's own record stands for a change from elsewhere; two seconds
            // later the model, the user details and the menu text carry it.
            firebase.UserDatabase.UpdateChildrenAsync(new Dictionary<string, object> { { "diamonds", 777 }, { "highscore", 1500 }, { "name", "Ada" } });
            Frames(2f);

            Assert.Equal(777, model.Diamonds);
            Assert.Equal(1500, model.HighScore);
            Assert.Equal("Ada", Get<IUserDetailsModel>().Name);
            Assert.Equal("777", View<MainView>().DiamondsText.text);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void APlayerStillSignedInFromAnEarlierLaunchGetsTheMemberRecordOfTheirUserId()
        {
            // Signed in at an earlier launch under an advertising id that the device has reset since.
            var login = new WWW(FirebaseConstants.CloudFunctions.Login("earlier-id")).text;
            FirebaseAuth.DefaultInstance.SignInWithCustomTokenAsync(JsonConvert.DeserializeObject<Dictionary<string, string>>(login)["token"]);
            FirebaseDatabase.DefaultInstance.RootReference.Child("/Members/earlier-id").UpdateChildrenAsync(new Dictionary<string, object> { { "diamonds", 777 } });
            Boot(3f);

            Assert.Equal("earlier-id", Get<IFirebaseService>().User.UserId);
            Assert.Equal(777, Get<IApplicationModel>().Diamonds);
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void StartupFetchFillsTheTilePercentagesFromTheDefaults()
        {
            Boot(1f);

            var model = Get<IApplicationModel>();
            Assert.Equal(new Dictionary<int, int> { { 1000, 10 } }, model.IceTilePercentages);
            Assert.Equal(new Dictionary<int, int> { { 1000, 5 } }, model.ConcreteTilePercentages);
        }
    }
}
