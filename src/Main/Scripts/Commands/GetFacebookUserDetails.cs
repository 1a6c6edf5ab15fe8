/*
 * Reads the signed-in Facebook user's name and picture link into the user details model, then
 * writes them to Firebase through IFirebaseService.
 */
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Services.Interfaces;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Facebook.Unity;

namespace Assets.Main.Scripts.Commands
{
    internal class GetFacebookUserDetails : Command
    {
        [Inject] public bool Result { get; set; }

        [Inject] public IUserDetailsModel UserDetailsModel { get; set; }

        [Inject] public IFirebaseService FirebaseService { get; set; }

        public override void Execute()
        {
            // Result is the login outcome. When it is false, the command ends without sending a
            // request.
            if (!Result) return;

            Retain();

            FB.API("/me?fields=name", HttpMethod.GET, OnApiResult);
        }

        private void OnApiResult(IGraphResult result)
        {
            // Without a name entry, the model is left unchanged and the command is released.
            if (result.ResultDictionary == null || !result.ResultDictionary.ContainsKey("name"))
            {
                Release();
                return;
            }

            UserDetailsModel.Name = result.ResultDictionary["name"].ToString();
            // The picture link is built from the id entry of the same result.
            UserDetailsModel.Photo =
                string.Format("https://graph.facebook.com/{0}/picture?width=70", result.ResultDictionary["id"]);

            // Runs after both model fields are set, so the write sees the new name and photo.
            FirebaseService.WriteUserData();

            Release();
        }
    }
}
