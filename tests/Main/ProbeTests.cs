using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Views;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests.Main
{
    public class ProbeTests : IngameTest
    {
        private readonly ITestOutputHelper _out;
        public ProbeTests(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Probe()
        {
            var ingame = Play();
            GiftLevel(20);
            var ads = Get<IAdService>();
            for (int i = 0; i < 16; i++)
            {
                Frames(1f);
                var sw = new System.IO.StringWriter();
                foreach (var t in new[] { typeof(BadgeView), typeof(CheckpointIngameView), typeof(HowToView), typeof(NotificationPromptView), typeof(RewardView), typeof(DailyBonusView) })
                    if (Get<IViewManagerService>().GetOnly(t) != null) sw.Write(t.Name + " ");
                _out.WriteLine("t=" + Time.time + " " + sw + " I=" + ads.IsReady(AdType.Interstitial) + " shown=" + Get<IFirebaseService>().ShownInterstitialCount + " timer=" + ingame.AdTimerText.gameObject.activeSelf + " " + ingame.AdTimerText.text + " press=" + Press());
            }
            foreach (var e in PlayerLoop.Errors) _out.WriteLine(e.ToString());
        }
    }
}
