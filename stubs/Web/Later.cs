// Stand-in support for the outside services (no maker's code): what a real SDK or server delivers asynchronously
// (ads loaded, store answers, database events, sign-in state) is run here on the next frame of PlayerLoop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Stubs
{
    internal static class Later
    {
        private static readonly List<KeyValuePair<int, Action>> Pending = new List<KeyValuePair<int, Action>>();

        static Later()
        {
            PlayerLoop.FrameHooks.Add(Run);
            PlayerLoop.ResetHooks.Add(Pending.Clear);
        }

        internal static void Post(Action action)
        {
            Pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        private static void Run()
        {
            var due = Pending.FindAll(p => p.Key < Time.frameCount);
            Pending.RemoveAll(p => p.Key < Time.frameCount);
            foreach (var p in due)
            {
                try
                {
                    p.Value();
                }
                catch (Exception e)
                {
                    PlayerLoop.Report(e);
                }
            }
        }
    }
}
