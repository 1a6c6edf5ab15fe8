using System.Collections.Generic;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Facebook.Unity;

namespace Assets.Main.Scripts.Commands
{
    /// <summary>
    /// After a successful Facebook login, writes the Facebook id into the member record at once,
    /// where challenges look members up by it. Without a member record yet, the next full write
    /// of FirebaseService includes it.
    /// </summary>
    internal class LinkFirebaseAndFacebookCommand : Command
    {
        [Inject] public bool Result { get; set; }

        [Inject] public IFirebaseService FirebaseService { get; set; }

        public override void Execute()
        {
            if (!Result || FirebaseService.UserDatabase == null || AccessToken.CurrentAccessToken == null ||
                string.IsNullOrEmpty(AccessToken.CurrentAccessToken.UserId))
                return;

            FirebaseService.UserDatabase.UpdateChildrenAsync(new Dictionary<string, object>
            {
                {FirebaseConstants.RealtimeDatabase.Members.Facebook, AccessToken.CurrentAccessToken.UserId}
            }).ContinueWith(_ => { });
        }
    }
}
