/*
 * Tests that every resolution of IActionQueueService gets its own ActionQueueRunner under the
 * booted bootstrap object, and that the queues run independently. It also covers what happens to a
 * destroyed queue, and to a queue whose runner's GameObject was destroyed outside it. Runners
 * counts the live runners, so each fact checks the change from the count taken after Boot rather
 * than an absolute number.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Core.ActionQueueService.Services.Interfaces;
using Assets.Core.ActionQueueService.Views;
using UnityEngine;
using Xunit;

namespace Tests.Core
{
    public class ActionQueueServiceTests : ProgramTest
    {
        private readonly List<string> _ran = new List<string>();

        private static int Runners()
        {
            return Object.FindObjectsOfType<ActionQueueRunner>().Length;
        }

        [Fact]
        public void EachInjectionIsAQueueOfItsOwn()
        {
            var bootstrap = Boot();
            var runners = Runners();
            var diamonds = Get<IActionQueueService>();
            var windows = Get<IActionQueueService>();
            // Two resolutions add exactly two runners, so each injection is expected to build a
            // new queue rather than share one.
            Assert.Equal(runners + 2, Runners());
            Assert.All(Object.FindObjectsOfType<ActionQueueRunner>(), r => Assert.Same(bootstrap.transform, r.transform.parent));

            diamonds.Queue(() => _ran.Add("diamond 1"));
            diamonds.Queue(() => _ran.Add("diamond 2"));
            windows.Queue(() => _ran.Add("window"));
            PlayerLoop.Frame();
            windows.Done();
            PlayerLoop.Frame();
            // The results are sorted because the first action of each queue runs on the same
            // frame, and their relative order is not asserted. "diamond 2" is still missing here
            // because its queue has had no Done yet.
            Assert.Equal(new[] { "diamond 1", "window" }, _ran.OrderBy(s => s));

            diamonds.Done();
            PlayerLoop.Frame();
            Assert.Equal("diamond 2", _ran.Last());
        }

        [Fact]
        public void ADestroyedQueueDropsWhatComesAfter()
        {
            Boot();
            var queue = Get<IActionQueueService>();
            var runners = Runners();

            // Destroy plus one frame is expected to remove exactly one runner. A Queue call after
            // that is expected to run nothing.
            queue.Destroy();
            PlayerLoop.Frame();
            queue.Queue(() => _ran.Add("late"));
            PlayerLoop.Frame();

            Assert.Empty(_ran);
            Assert.Equal(runners - 1, Runners());
        }

        [Fact]
        public void AQueueWhoseRunnerWentWithTheSceneBuildsANewOne()
        {
            Boot();
            var queue = Get<IActionQueueService>();
            var runners = Runners();
            // The test treats the last runner found as this queue's own and destroys its
            // GameObject directly. After Destroy and Queue, the action is expected to run on a
            // newly built runner, which leaves the runner count back where it was.
            Object.DestroyImmediate(Object.FindObjectsOfType<ActionQueueRunner>().Last().gameObject);

            queue.Destroy();
            queue.Queue(() => _ran.Add("after"));
            PlayerLoop.Frame();

            Assert.Equal(new[] { "after" }, _ran);
            Assert.Equal(runners, Runners());
        }
    }
}
