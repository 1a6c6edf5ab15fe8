/*
 * Tests one ActionQueueRunner on a new GameObject, driving it one simulated frame at a time with
 * PlayerLoop.Frame. xUnit builds a new instance for each fact, so the constructor's
 * PlayerLoop.Reset runs before every test and each starts with an empty list of ran actions.
 */
using System.Collections.Generic;
using Assets.Core.ActionQueueService.Views;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class ActionQueueRunnerTests
    {
        private readonly List<string> _ran = new List<string>();
        private readonly ActionQueueRunner _runner;

        public ActionQueueRunnerTests()
        {
            PlayerLoop.Reset();
            _runner = new GameObject("ActionQueueRunner").AddComponent<ActionQueueRunner>();
        }

        [Fact]
        public void QueuedActionsRunOneAtATimeOnLaterUpdates()
        {
            _runner.Queue(() => _ran.Add("first"));
            _runner.Queue(() => _ran.Add("second"));
            Assert.Empty(_ran);

            // Two frames pass but only one action runs. The test expects the next action to wait
            // for Done, however many frames go by.
            PlayerLoop.Frame();
            PlayerLoop.Frame();
            Assert.Equal(new[] { "first" }, _ran);

            // Done by itself runs nothing at once. The second action is expected only on the frame
            // after Done.
            _runner.Done();
            Assert.Equal(new[] { "first" }, _ran);
            PlayerLoop.Frame();
            Assert.Equal(new[] { "first", "second" }, _ran);
        }

        [Fact]
        public void PausedQueueHoldsTheDequeuedActionUntilResumed()
        {
            _runner.Queue(() => _ran.Add("held"));
            // The queue is paused before any frame. The test expects the action to be taken off
            // the queue but held, then run on the first frame after Pause(false).
            _runner.Pause(true);
            PlayerLoop.Frame();
            Assert.Empty(_ran);

            _runner.Pause(false);
            PlayerLoop.Frame();
            Assert.Equal(new[] { "held" }, _ran);
        }
    }
}
