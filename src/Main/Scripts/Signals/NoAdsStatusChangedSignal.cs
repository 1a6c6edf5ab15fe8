/*
 * Signal that carries one bool to listeners of NoAdsStatusChangedSignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class NoAdsStatusChangedSignal : Signal<bool>
    {
    }
}
