/*
 * Initializes the Facebook SDK and activates the app. When a Facebook key is persisted, it also
 * dispatches FacebookLoginSignal.
 */
using Assets.Core.PersistenceService.Services.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Facebook.Unity;

namespace Assets.Main.Scripts.Commands
{
    internal class InitFacebookCommand : Command
    {
        [Inject] public IPersistenceService PersistenceService { get; set; }

        [Inject] public FacebookLoginSignal FacebookLogin { get; set; }

        public override void Execute()
        {
            // Retained because FB.Init may call back later. OnInited releases the command.
            Retain();

            // When the SDK is already initialized, Init is skipped and OnInited runs directly.
            if (FB.IsInitialized)
            {
                OnInited();
                return;
            }

            FB.Init(OnInited);
        }

        private void OnInited()
        {
            FB.ActivateApp();

            if (PersistenceService.HasKey("Facebook")) FacebookLogin.Dispatch();

            Release();
        }
    }
}
