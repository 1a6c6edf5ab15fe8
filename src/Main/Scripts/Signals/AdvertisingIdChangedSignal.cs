/*
 * Signal that carries one string to listeners of AdvertisingIdChangedSignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class AdvertisingIdChangedSignal : Signal<string>
    {
    }
}
