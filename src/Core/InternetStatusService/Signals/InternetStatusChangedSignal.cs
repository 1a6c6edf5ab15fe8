/*
 * Signal carrying the new InternetStatus, dispatched by the status service when its status
 * changes.
 */
using Assets.Core.InternetStatusService.Services.Enums;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Core.InternetStatusService.Signals
{
    public class InternetStatusChangedSignal : Signal<InternetStatus>
    {
    }
}
