/*
 * Signals raised by the notification service: device ids, every notification with a flag that is
 * true when opened and false when received, and separate received and opened signals.
 */
using Assets.Core.OneSignalService.Services.VOs;
using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

namespace Assets.Core.OneSignalService
{
    public class OneSignalIdsAvailableSignal : Signal<IdsAvailableVO>
    {
    }

    public class OneSignalNotificationSignal : Signal<OSNotification, bool>
    {
    }

    public class OneSignalNotificationReceivedSignal : Signal<OSNotification>
    {
    }

    public class OneSignalNotificationOpenedSignal : Signal<OSNotificationOpenedResult>
    {
    }
}
