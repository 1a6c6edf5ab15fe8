/*
 * Handles the result of an ad load. Success clears the reload streak counter used by
 * AdReloadCommand, and a failed load while online dispatches ReloadAdSignal to try again.
 */
#region using

using Assets.Core.AdService.Enums;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

#endregion

namespace Assets.Main.Scripts.Commands
{
    internal class AdReadyCommand : Command
    {
        [Inject] public AdType Type { get; set; }

        [Inject] public bool Success { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        [Inject] public ReloadAdSignal ReloadAd { get; set; }

        #region implemented abstract members of Command

        public override void Execute()
        {
            // A failure while offline returns without any reload, so no retry is scheduled from
            // here.
            if (Success || ApplicationModel.HasInternet == false)
            {
                if (Success)
                {
                    ApplicationModel.AdReloadCount = 0;
                }

                return;
            }

            ReloadAd.Dispatch(Type);
        }

        #endregion
    }
}
