/*
 * Creates the game object from the Game/Bootstrap resource, or restarts the existing one instead.
 * Execute retains the command and starts a coroutine, which instantiates the prefab into
 * ApplicationModel.GameInstance. The command finishes only when GameContextReadySignal fires,
 * reporting GameCreatedSignal, or when loading or instantiation fails, reporting
 * GameCreateFailedSignal.
 */
#region using

using System.Collections;
using Assets.Core.RoutineRunnerService.Interfaces;
using Assets.Main.Scripts.Models.Interfaces;
using Assets.Main.Scripts.Signals;
using Assets.StrangeIoC.scripts.strange.extensions.command.impl;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

#endregion

namespace Assets.Main.Scripts.Commands
{
    internal class CreateGameCommand : Command
    {
        [Inject] public IApplicationModel ApplicationModel { get; set; }

        [Inject] public RestartGameSignal RestartGame { get; set; }

        [Inject] public GameCreatedSignal GameCreated { get; set; }

        [Inject] public GameCreateFailedSignal GameCreateFailed { get; set; }

        [Inject] public GameContextReadySignal GameContextReady { get; set; }

        [Inject] public IRoutineRunnerService RoutineRunnerService { get; set; }

        #region implemented abstract members of Command

        public override void Execute()
        {
            // An existing instance is reused: a restart is dispatched with false and no new object
            // is made.
            if (ApplicationModel.GameInstance != null)
            {
                RestartGame.Dispatch(false);
                return;
            }

            // Held until the game context is ready, or released on the failure paths.
            Retain();
            RoutineRunnerService.StartCoroutine(Create());
        }

        #endregion

        private IEnumerator Create()
        {
            // Defers the load by one frame, so Execute returns before any of this work runs.
            yield return null;

            GameObject prefab = Resources.Load<GameObject>("Game/Bootstrap");

            if (prefab == null)
            {
                GameCreateFailed.Dispatch();
                Release();
                yield break;
            }

            // The listener is attached before Instantiate so that a ready signal dispatched while
            // the prefab is being created is not missed. It is detached again if instantiation
            // yields nothing.
            GameContextReady.AddListener(OnGameContextReady);

            ApplicationModel.GameInstance = Object.Instantiate(prefab);

            if (ApplicationModel.GameInstance == null)
            {
                GameContextReady.RemoveListener(OnGameContextReady);
                GameCreateFailed.Dispatch();
                Release();
                yield break;
            }

            ApplicationModel.GameInstance.name = "Game";
        }

        /// <summary>
        /// One-shot handler; it removes itself before reporting the game as created, then releases
        /// the command.
        /// </summary>
        private void OnGameContextReady()
        {
            GameContextReady.RemoveListener(OnGameContextReady);
            GameCreated.Dispatch();
            Release();
        }
    }
}
