/*
 * Signal carrying one int value to listeners of DailyBonusReadySignal.
 */
namespace Assets.Main.Scripts.Services.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class DailyBonusReadySignal : Signal<int>
    {
    }
}
