/*
 * Declares a queue of Action callbacks that can be initialised, paused, marked done and destroyed.
 */
using System;

namespace Assets.Core.ActionQueueService.Services.Interfaces
{
    public interface IActionQueueService
    {
        void Init();
        void Queue(Action action);
        void Pause(bool status);
        void Done();
        void Destroy();
    }
}
