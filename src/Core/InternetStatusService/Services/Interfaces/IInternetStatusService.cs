/*
 * Keeps the current reachability in Status, which SetStatus or the setter can also change. Check
 * returns a promise of a new status.
 */
using Assets.Core.InternetStatusService.Services.Enums;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;

namespace Assets.Core.InternetStatusService.Services.Interfaces
{
    public interface IInternetStatusService
    {
        InternetStatus Status { get; set; }
        IPromise<InternetStatus> Check();
        void SetStatus(InternetStatus status);
    }
}
