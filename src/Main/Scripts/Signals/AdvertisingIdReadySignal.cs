/*
 * Signal that carries one string to listeners of AdvertisingIdReadySignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class AdvertisingIdReadySignal : Signal<string>
    {
    }
}
