/*
 * Blocks banner ads when the application model's NoAds flag is set.
 */
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    internal class InitAdsCommand : Command
    {
        [Inject] public IAdService AdService { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        public override void Execute()
        {
            // Only banners are blocked. With the flag off nothing is changed, so a block set
            // elsewhere stays in place.
            if (ApplicationModel.NoAds)
                AdService.SetBlocked(AdType.Banner, true);
        }
    }
}
