/*
 * Runs after an ad finishes. Non-banner ads restart the ad timer, and when the device is online
 * the same ad type is queued for reload through ReloadAdSignal.
 */
#region using

using Assets.Core.AdService.Enums;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

#endregion

namespace Assets.Main.Scripts.Commands
{
    internal class AdCompletedCommand : Command
    {
        [Inject] public AdType Type { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        [Inject] public ReloadAdSignal ReloadAd { get; set; }

        [Inject] public IAdTimerService AdTimerService { get; set; }

        #region implemented abstract members of Command

        public override void Execute()
        {
            if (Type != AdType.Banner)
            {
                AdTimerService.Reset();
            }

            // When offline, nothing is reloaded, but the timer reset above still happens, which is
            // why it comes first.
            if (ApplicationModel.HasInternet == false)
                return;

            ReloadAd.Dispatch(Type);
        }

        #endregion
    }
}
