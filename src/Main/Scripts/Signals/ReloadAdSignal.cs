/*
 * Signal that carries an AdType to listeners of ReloadAdSignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.Core.AdService.Enums;
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class ReloadAdSignal : Signal<AdType>
    {
    }
}
