using System;
using System.IO;
using Assets.Core;
using Assets.Core.ViewManagerService.Services.Interfaces;
using Assets.Main.Scripts;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Starts each test from a cleared engine, stand-ins and contexts and an empty persistent-data folder; boots the
    /// program as the host does.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        private readonly string _persistent = Path.Combine(Path.GetTempPath(), "rummy-tests-" + Guid.NewGuid().ToString("N"));

        protected ProgramTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", _persistent);
            PlayerLoop.Reset();
        }

        /// <summary>Builds the first scene as the host does and runs the given seconds of frames.</summary>
        internal Bootstrap Boot(float seconds = 1f)
        {
            Host.Program.BuildScene();
            Frames(seconds);
            return UnityEngine.Object.FindObjectOfType<Bootstrap>();
        }

        /// <summary>Closes the app and starts it again on the same device data, as on its next launch: quits (PlayerPrefs
        /// written), clears the engine and contexts, then boots as Boot does.</summary>
        internal Bootstrap Relaunch(float seconds = 1f)
        {
            Application.Quit();
            PlayerLoop.Reset();
            return Boot(seconds);
        }

        protected static void Frames(float seconds)
        {
            Host.Program.Run(seconds);
        }

        /// <summary>Does what another part of the program or a service would do, within a frame as in Unity, so that the
        /// task continuations it starts find the loop's synchronization context, as on Unity's main thread.</summary>
        protected static void Act(Action act)
        {
            PlayerLoop.RunOnLoop(act);
        }

        /// <summary>What the main context has bound under T, as a command or mediator would have it injected.</summary>
        protected T Get<T>()
        {
            return ((SignalContext)UnityEngine.Object.FindObjectOfType<Bootstrap>().context).injectionBinder.GetInstance<T>();
        }

        /// <summary>The open view of type T, as the view manager has it; null when none is open.</summary>
        internal T View<T>() where T : MonoBehaviour
        {
            return Get<IViewManagerService>().GetOnly<T>();
        }

        public virtual void Dispose()
        {
            PlayerLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(_persistent))
            {
                Directory.Delete(_persistent, true);
            }
        }
    }
}
