/*
 * Signal with no payload; dispatching it notifies every listener bound to AdTimerDoneSignal.
 */
namespace Assets.Main.Scripts.Services.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class AdTimerDoneSignal : Signal
    {
    }
}
