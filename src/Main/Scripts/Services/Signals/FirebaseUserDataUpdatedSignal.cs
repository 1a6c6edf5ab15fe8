/*
 * Signal that hands a Firebase Database DataSnapshot to its listeners.
 */
namespace Assets.Main.Scripts.Services.Signals
{
    using Assets.StrangeIoC.scripts.strange.extensions.signal.impl;
    using Firebase.Database;

    public class FirebaseUserDataUpdatedSignal : Signal<DataSnapshot>
    {
    }
}
