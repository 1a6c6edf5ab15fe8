// Stand-in for Firebase.Auth (Firebase Unity SDK, absent here): signs in with a custom token, such as the one the
// login server stand-in issues (JWT shape), taking the user id from its "uid" claim; StateChanged is called on the
// next frame after a handler is added and after a sign-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        private static FirebaseAuth _instance = new FirebaseAuth();

        static FirebaseAuth()
        {
            PlayerLoop.ResetHooks.Add(() => _instance = new FirebaseAuth());
        }

        public static FirebaseAuth DefaultInstance
        {
            get { return _instance; }
        }

        private EventHandler _stateChanged;

        // As the SDK does, a handler is also called once right after it is added.
        public event EventHandler StateChanged
        {
            add
            {
                _stateChanged += value;
                PlayerLoop.Post(() =>
                {
                    if (_stateChanged != null && _stateChanged.GetInvocationList().Contains(value))
                    {
                        value(this, EventArgs.Empty);
                    }
                });
            }
            remove
            {
                _stateChanged -= value;
            }
        }

        public FirebaseUser CurrentUser { get; private set; }

        public Task<FirebaseUser> SignInWithCustomTokenAsync(string token)
        {
            string uid = null;
            try
            {
                var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
                payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                var claims = JsonConvert.DeserializeObject<Dictionary<string, object>>(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
                uid = claims["uid"] as string;
            }
            catch (Exception)
            {
                uid = null;
            }
            if (string.IsNullOrEmpty(uid))
            {
                return Task.FromException<FirebaseUser>(new ArgumentException("The custom token format is incorrect."));
            }

            CurrentUser = new FirebaseUser(uid);
            PlayerLoop.Post(() =>
            {
                if (_stateChanged != null)
                {
                    _stateChanged(this, EventArgs.Empty);
                }
            });
            return Task.FromResult(CurrentUser);
        }
    }

    public class FirebaseUser
    {
        internal FirebaseUser(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; private set; }
    }
}
