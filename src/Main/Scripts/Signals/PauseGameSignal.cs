/*
 * Signal that carries one bool to listeners of PauseGameSignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class PauseGameSignal : Signal<bool>
    {
    }
}
