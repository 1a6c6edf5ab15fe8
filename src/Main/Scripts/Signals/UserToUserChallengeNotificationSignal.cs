/*
 * Signal that hands a ChallengeEntryVO to listeners of UserToUserChallengeNotificationSignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.Main.Scripts.VOs;
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class UserToUserChallengeNotificationSignal : Signal<ChallengeEntryVO>
    {
    }
}
