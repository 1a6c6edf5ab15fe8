/*
 * Records an ad that is about to be shown. Interstitial and rewarded counts go to the Firebase
 * service, and any non-banner type logs a custom analytics event.
 */
using Assets.Core.AdService.Enums;
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    internal class AdShowingCommand : Command
    {
        [Inject] public AdType Type { get; set; }

        [Inject] public IFirebaseService FirebaseService { get; set; }

        [Inject] public IAnalyticsService AnalyticsService { get; set; }

        #region implemented abstract members of Command

        public override void Execute()
        {
            if (Type == AdType.Interstitial)
            {
                FirebaseService.ShownInterstitialCount++;
            }

            if (Type == AdType.Rewarded)
            {
                FirebaseService.ShownRewardedAdCount++;
            }

            if (Type != AdType.Banner)
            {
                // The event name is the enum name with an Ad prefix, e.g. Rewarded gives
                // AdRewarded.
                AnalyticsService.Router.LogCustom($"Ad{Type}");
            }
        }

        #endregion
    }
}
