/*
 * Applies global platform settings at startup, keeps this object across scene loads, fits the main
 * camera, then starts the StrangeIoC context automatically.
 */
using Assets.StrangeIoC.scripts.strange.extensions.context.impl;
using JetBrains.Annotations;using UnityEngine;

namespace Assets.Main.Scripts
{
    internal class Bootstrap : ContextView
    {
        [UsedImplicitly] private void Awake()
        {
            Debug.unityLogger.logEnabled = false;

            Screen.orientation = ScreenOrientation.Portrait;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            Input.multiTouchEnabled = false;

            DontDestroyOnLoad(gameObject);

            // Height 5.25 fits a 16:9 portrait screen. Taller screens grow it, e.g. 1080x2340
            // gives about 6.4, while wider ones stay at 5.25.
            Camera.main.orthographicSize = Mathf.Max(5.25f, 1.0f * Screen.height / Screen.width * 5.25f / (16.0f / 9.0f));

            context = new Context(this, Assets.StrangeIoC.scripts.strange.extensions.context.api.ContextStartupFlags.AUTOMATIC);
        }
    }
}
