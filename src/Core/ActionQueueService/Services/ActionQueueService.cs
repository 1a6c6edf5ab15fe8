/*
 * Keeps one ActionQueueRunner component on a GameObject parented under the injected context view,
 * and forwards Queue, Pause and Done to it. Init builds the runner after injection and again,
 * lazily, from any forwarding call that finds no runner. Destroy removes the runner's GameObject
 * and sets _destroyed, which stops Init from building another, so later forwarding calls do
 * nothing.
 */
using System;
using Assets.Core.ActionQueueService.Services.Interfaces;
using Assets.Core.ActionQueueService.Views;
using Assets.StrangeIoC.scripts.strange.extensions.context.api;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using UnityEngine;

namespace Assets.Core.ActionQueueService.Services
{
    public class ActionQueueService : IActionQueueService
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [PostConstruct]
        public void Init()
        {
            // Skips creation when a runner with a live GameObject already exists, so the extra
            // Init call from AdMostAdService.PostConstruct adds no second runner.
            if (_runner != null && _runner.gameObject != null || _destroyed) return;

            var runnerObject = new GameObject("ActionQueueRunner");
            runnerObject.transform.SetParent(ContextView.transform,false);
            _runner = runnerObject.AddComponent<ActionQueueRunner>();
        }

        public void Queue(Action action)
        {
            if (_runner == null) Init();
            if (_runner == null || _runner.gameObject == null) return;

            _runner.Queue(action);
        }

        public void Pause(bool status)
        {
            if (_runner == null) Init();
            if (_runner == null || _runner.gameObject == null) return;

            _runner.Pause(status);
        }

        public void Done()
        {
            if (_runner == null) Init();
            if (_runner == null || _runner.gameObject == null) return;

            _runner.Done();
        }

        [Deconstruct]
        public void Destroy()
        {
            if (_runner == null) return;

            if (_runner.gameObject == null)
            {
                _runner = null;
                return;
            }

            _destroyed = true;
            UnityEngine.Object.Destroy(_runner.gameObject);
            _runner = null;
        }

        private bool _destroyed;
        private ActionQueueRunner _runner;
    }
}
