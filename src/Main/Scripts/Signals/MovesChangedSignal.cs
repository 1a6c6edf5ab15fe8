/*
 * Signal that carries one int to listeners of MovesChangedSignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class MovesChangedSignal : Signal<int>
    {
    }
}
