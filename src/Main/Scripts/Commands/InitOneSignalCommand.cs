using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// Starts OneSignal without its own permission prompt: the game asks through
    /// NotificationPromptView.
    /// </summary>
    internal class InitOneSignalCommand : Command
    {
        private const string AppId = "ONESIGNAL_APP_ID_PLACEHOLDER";

        [Inject] public IOneSignalService OneSignalService { get; set; }

        public override void Execute()
        {
            OneSignalService.Init(AppId, false);
        }
    }
}
