/*
 * Runs queued actions one at a time. RunQueue moves the next action into _activeAction, Update
 * invokes it on a frame, and nothing more is taken until Done is called. For example, with A and B
 * queued, A runs, and B waits for A's Done before it runs on a following Update. Pause holds both
 * the active action and the queue, and unpausing while idle resumes through Done.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Core.ActionQueueService.Views
{
    public class ActionQueueRunner : MonoBehaviour
    {
        public void Queue(Action action)
        {
            _queue.Enqueue(action);
            RunQueue();
        }

        private void RunQueue()
        {
            if(_isPaused || _isRunning || _queue.Count == 0) return;

            _isRunning = true;
            _activeAction = _queue.Dequeue();
        }

        public void Pause(bool status)
        {
            var wasPaused = _isPaused;
            _isPaused = status;
            if(wasPaused && !_isPaused && !_isRunning) Done();
        }

        public void Done()
        {
            _isRunning = false;
            if(!_isPaused && _queue.Count > 0) RunQueue();
        }

        [UsedImplicitly]
        private void Update()
        {
            if(_isPaused || _activeAction == null) return;

            var action = _activeAction;
            _activeAction = null;
            action();
        }

        private bool _isRunning;
        private bool _isPaused;
        private Action _activeAction;

        private readonly Queue<Action> _queue = new Queue<Action>();
    }
}
