using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Xunit;

namespace Tests.Main
{
    public class NotificationTests : ProgramTest
    {
        [Fact]
        public void StartupInitsOneSignalWithoutPromptAndTagsThePlayer()
        {
            Boot(1f);

            var oneSignal = Get<IOneSignalService>();
            var model = Get<IApplicationModel>();
            Assert.False(string.IsNullOrEmpty(oneSignal.PlayerId));
            Assert.True(oneSignal.IsPromptable);
            Assert.Equal(model.Diamonds.ToString(), OneSignal.Tags["diamonds"]);
            Assert.Equal(model.AdvertisingId, OneSignal.Tags["idfa"]);
            Assert.Equal("1", OneSignal.Tags["maxlevel"]);
        }
    }
}
