using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Core.AdService.Views;
using Assets.Game.Scripts;
using Assets.Main.Scripts;
using TMPro;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Does Unity's part: builds the first scene's objects, runs the frame loop for the given seconds of game time,
    /// prints the screen as text and quits the app (PlayerPrefs written).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
            BuildScene();
            Run(seconds);
            PrintScreen(Console.Out);
            Application.Quit();
            return 0;
        }

        /// <summary>
        /// The first scene: the main camera, and the object carrying Bootstrap, Sounds (its clips blank placeholders)
        /// and AdMostView (its ids as the inspector would set them) with the root canvas under it. Adding Bootstrap
        /// starts the program.
        /// </summary>
        public static GameObject BuildScene()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographic = true;

            var root = new GameObject("Bootstrap");
            root.SetActive(false);
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<RectTransform>();
            canvas.transform.SetParent(root.transform, false);
            canvas.AddComponent<Canvas>().worldCamera = camera.GetComponent<Camera>();
            var sounds = root.AddComponent<Sounds>();
            sounds.UiClick = new AudioClip { name = "UiClick" };
            sounds.GameOver = new AudioClip { name = "GameOver" };
            sounds.RewardedAdReady = new AudioClip { name = "RewardedAdReady" };
            var ads = root.AddComponent<AdMostView>();
            ads.AndroidApplicationId = "android-app-id";
            ads.AndroidBannerId = "android-banner-id";
            ads.AndroidInterstitialId = "android-interstitial-id";
            ads.AndroidRewardedVideoId = "android-rewarded-video-id";
            ads.IOSApplicationId = "ios-app-id";
            ads.IOSBannerId = "ios-banner-id";
            ads.IOSInterstitialId = "ios-interstitial-id";
            ads.IOSRewardedVideoId = "ios-rewarded-video-id";
            root.AddComponent<Bootstrap>();
            root.SetActive(true);
            return root;
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (var t = 0f; t < seconds; t += deltaTime)
            {
                PlayerLoop.Frame(deltaTime);
            }
        }

        /// <summary>Each active object under the root canvas and the game, indented, with its active text.</summary>
        public static void PrintScreen(TextWriter output)
        {
            var canvas = UnityEngine.Object.FindObjectOfType<Bootstrap>().GetComponentInChildren<Canvas>();
            Print(canvas.transform, 0, output);
            var game = UnityEngine.Object.FindObjectOfType<GameBootstrap>();
            if (game != null)
            {
                Print(game.transform, 0, output);
            }
        }

        private static void Print(Transform transform, int depth, TextWriter output)
        {
            if (!transform.gameObject.activeSelf)
            {
                return;
            }

            var text = transform.GetComponents<TMP_Text>().FirstOrDefault(t => t.enabled);
            output.WriteLine(new string(' ', depth * 2) + transform.name + (text != null ? ": " + text.text : ""));
            for (var i = 0; i < transform.childCount; i++)
            {
                Print(transform.GetChild(i), depth + 1, output);
            }
        }
    }
}
