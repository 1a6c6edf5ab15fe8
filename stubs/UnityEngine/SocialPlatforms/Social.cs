// Stand-in for UnityEngine.Social, UnityEngine.SocialPlatforms (ILocalUser, IUserProfile) and
// UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform (Unity's game-services front, absent here): the local
// user signs in at once, ReportScore records the score and answers true, ShowLeaderboardUI shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    internal sealed class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public string userName { get { return authenticated ? "Player" : ""; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public sealed class GameCenterPlatform
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser user = new LocalUser();
        internal static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

        static Social()
        {
            PlayerLoop.ResetHooks.Add(() =>
            {
                user = new LocalUser();
                ReportedScores.Clear();
            });
        }

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
        }
    }
}
