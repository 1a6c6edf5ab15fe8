/*
 * Obtains the device advertising identifier, stores it on the application model and announces it
 * through AdvertisingIdReadySignal.
 */
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Main.Scripts.Commands
{
    internal class GetAdIdCommand : Command
    {
        [Inject] public IApplicationModel ApplicationModel { get; set; }

        [Inject] public AdvertisingIdReadySignal AdvertisingIdReady { get; set; }

        public override void Execute()
        {
            // A stored id is announced at once, and a fresh request still follows, so listeners
            // may receive the signal twice.
            if (!string.IsNullOrEmpty(ApplicationModel.AdvertisingId)) AdvertisingIdReady.Dispatch(ApplicationModel.AdvertisingId);

            Retain();

            // When the platform cannot start the request, no callback comes, so the command is
            // released here.
            if (!Application.RequestAdvertisingIdentifierAsync(AdIdCallback)) Release();
        }

        private void AdIdCallback(string advertisingId, bool trackingEnabled, string errorMsg)
        {
            // The id is stored even when it is empty. errorMsg and trackingEnabled are not read.
            ApplicationModel.AdvertisingId = advertisingId;

            AdvertisingIdReady.Dispatch(ApplicationModel.AdvertisingId);
            Release();
        }
    }
}
