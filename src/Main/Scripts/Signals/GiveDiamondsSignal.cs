/*
 * Signal that hands a GiveDiamondsVO to listeners of GiveDiamondsSignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.Main.Scripts.Models.VOs;
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class GiveDiamondsSignal : Signal<GiveDiamondsVO>
    {
    }
}
