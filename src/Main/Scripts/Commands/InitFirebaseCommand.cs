/*
 * Stores the Firebase Realtime Database root reference on IFirebaseService.
 */
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Firebase.Database;

namespace Assets.Main.Scripts.Commands
{
    internal class InitFirebaseCommand : Command
    {
        [Inject]
        public IApplicationModel ApplicationModel { get; set; }

        [Inject]
        public IFirebaseService FirebaseService { get; set; }

        public override void Execute()
        {
            // InitFirebaseAuthCommand builds UserDatabase from DatabaseRoot, so this assignment
            // has to happen before a login there completes.
            FirebaseService.DatabaseRoot = FirebaseDatabase.DefaultInstance.RootReference;
        }
    }
}
