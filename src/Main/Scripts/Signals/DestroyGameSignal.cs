/*
 * Signal with no payload; dispatching it notifies listeners of DestroyGameSignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class DestroyGameSignal : Signal
    {
    }
}
