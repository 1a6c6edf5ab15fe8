/*
 * Signal that carries one bool to listeners of the login result signal.
 */
namespace Assets.Main.Scripts.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;

    public class FacebookLoginResultSignal : Signal<bool>
    {
    }
}
