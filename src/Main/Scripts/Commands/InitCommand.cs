/*
 * Runs the start-up steps for a session and then dispatches ApplicationInitedSignal. It counts the
 * session, asks the localization service for the current language and requests geo-IP data if none
 * is loaded yet.
 */
using Assets.Core.AnalyticsService.Services.Interfaces;
using Assets.Core.GeoIpService.Services.Interfaces;
using Assets.Core.LocalizationService.Services.Interfaces;
using Assets.Core.RoutineRunnerService.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;

namespace Assets.Main.Scripts.Commands
{
    internal class InitCommand : Command
    {
        [Inject] public ILocalizationService LocalizationService { get; set; }

        [Inject] public ApplicationInitedSignal ApplicationInited { get; set; }

        [Inject] public IRoutineRunnerService RoutineRunnerService { get; set; }

        [Inject] public IAnalyticsService AnalyticsService { get; set; }

        [Inject] public IGeoIpService GeoIpService { get; set; }

        [Inject] public IApplicationModel ApplicationModel { get; set; }

        public override void Execute()
        {
            // Incremented on every run of this command.
            ApplicationModel.SessionCount++;

            LocalizationService.GetCurrentLanguage();

            // Load is called only when no info is held yet. The signal below goes out right
            // afterwards, without waiting on anything Load starts.
            if (GeoIpService.Info == null)
                GeoIpService.Load();

            ApplicationInited.Dispatch();
        }
    }
}
