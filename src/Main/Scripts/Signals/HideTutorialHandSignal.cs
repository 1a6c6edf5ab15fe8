/*
 * Signal that carries one bool to listeners of HideTutorialHandSignal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class HideTutorialHandSignal : Signal<bool>
    {
    }
}
