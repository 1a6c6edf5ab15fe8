/*
 * Schedules a delayed ad load for the injected type, keeping the command alive across the wait
 * with Retain and Release. The AdReloading flag on the shared model lets only one reload wait at a
 * time.
 */
#region using

using System.Collections;
using Assets.Core.AdService.Enums;
using Assets.Core.AdService.Interfaces;
using Assets.Core.RoutineRunnerService.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

#endregion

namespace Assets.Main.Scripts.Commands
{
    internal class AdReloadCommand : Command
    {
        [Inject] public AdType Type { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        [Inject] public IAdService AdService { get; set; }

        [Inject] public IRoutineRunnerService RoutineRunnerService { get; set; }

        #region implemented abstract members of Command

        public override void Execute()
        {
            // A second request while one is pending, or any request while offline, is dropped
            // rather than queued.
            if (ApplicationModel.AdReloading || ApplicationModel.HasInternet == false)
            {
                return;
            }

            // Keeps the command from being released when Execute returns, since the coroutine
            // still uses its injected services.
            Retain();

            ApplicationModel.AdReloading = true;
            ApplicationModel.AdReloadCount++;

            // Every third reload in a row waits 300 seconds and resets the counter; the other two
            // wait 60 seconds.
            if (ApplicationModel.AdReloadCount >= 3)
            {
                ApplicationModel.AdReloadCount = 0;
                RoutineRunnerService.StartCoroutine(Load(300.0f));
            }
            else
            {
                RoutineRunnerService.StartCoroutine(Load(60.0f));
            }
        }

        #endregion

        /// <summary>
        /// After the delay it always loads at the top position, then clears the flag and releases,
        /// letting the next reload start.
        /// </summary>
        private IEnumerator Load(float delay)
        {
            yield return new WaitForSeconds(delay);

            AdService.Load(Type, AdPosition.Top);

            ApplicationModel.AdReloading = false;
            Release();
        }
    }
}
