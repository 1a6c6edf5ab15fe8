// Stand-in support for the outside services (no maker's code): what a real SDK delivers asynchronously is run on the
// next frame through PlayerLoop.Post. This name stays only for the AdMost and Unity IAP stand-ins' calls.
using System;
using UnityEngine;

namespace Stubs
{
    internal static class Later
    {
        internal static void Post(Action action)
        {
            PlayerLoop.Post(action);
        }
    }
}
