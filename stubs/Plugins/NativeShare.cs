// Stand-in for the NativeShare plugin (Assets.Plugins.NativeShare, absent here): no share sheet exists, so each
// share is recorded in memory (Shares: text, file path, url, subject).
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Plugins
{
    public static class NativeShare
    {
        internal static readonly List<string[]> Shares = new List<string[]>();

        static NativeShare()
        {
            PlayerLoop.ResetHooks.Add(Shares.Clear);
        }

        public static void Share(string body, string filePath, string url, string subject)
        {
            Shares.Add(new[] { body, filePath, url, subject });
        }
    }
}
