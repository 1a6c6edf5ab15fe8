// Part of the stand-in for the Unity engine (absent here): the frame loop, the stand-in's one extra entry.
// PlayerLoop.Frame advances Time, runs the Task continuations and the work posted (Post) by earlier frames, then
// Starts, Updates, coroutines, FrameHooks (DOTween), end-of-frame coroutines and deferred destroys. Frame code runs
// under a SynchronizationContext and a TaskScheduler of the loop (messages sent outside a frame too), so
// continuations (await, ContinueWith) run on this thread in a later frame, as on Unity's main thread. Reset clears
// all engine state for the tests.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<Action> FrameHooks = new List<Action>();
        internal static readonly List<Action> ResetHooks = new List<Action>();
        // Exceptions the loop caught from messages and coroutines (also logged, as Unity does).
        internal static readonly List<Exception> Errors = new List<Exception>();

        private static readonly LoopScheduler scheduler = new LoopScheduler();
        private static readonly LoopContext context = new LoopContext();

        public static void Frame(float deltaTime = 1f / 60f)
        {
            RunOnLoop(() => RunFrame(deltaTime));
        }

        // Runs engine-driven code (a frame, or a message sent outside one, e.g. Awake on AddComponent from the host)
        // under the loop's SynchronizationContext and TaskScheduler.
        internal static void RunOnLoop(Action action)
        {
            if (TaskScheduler.Current == scheduler)
            {
                action();
                return;
            }
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                Task task = new Task(action);
                task.RunSynchronously(scheduler);
                if (task.Exception != null) ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in Scene.objects.ToArray())
            {
                go.m_Destroyed = true;
                foreach (Component c in go.components) c.m_Destroyed = true;
            }
            Scene.Clear();
            Canvas.all.Clear();
            scheduler.Clear();
            context.Clear();
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            RenderTexture.active = null;
            Random.InitState(0);
            PlayerPrefs.Reset();
            Resources.Reset();
            Debug.ResetLogger();
            foreach (Action hook in ResetHooks.ToArray()) hook();
        }

        internal static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Running) Scene.Send(mb, "OnApplicationPause", paused);
            }
        }

        // Runs an action at the start of the next frame, with the loop's queued continuations.
        internal static void Post(Action a)
        {
            context.Post(_ => a(), null);
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        private static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            Canvas.PlaceAll();
            scheduler.RunQueued();
            context.RunQueued();

            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_Running || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    again = true;
                    Scene.Send(mb, "Start");
                }
            }

            foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_Running && !mb.m_Destroyed) Scene.Send(mb, "Update");
            }

            foreach (Coroutine c in Scene.coroutines.ToArray())
            {
                if (c.Ready()) c.Step();
            }

            foreach (Action hook in FrameHooks.ToArray())
            {
                try
                {
                    hook();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }

            foreach (Coroutine c in Scene.coroutines.ToArray())
            {
                if (!c.done && c.WaitsForEndOfFrame) c.Step();
            }

            while (Scene.pendingDestroy.Count > 0)
            {
                Object obj = Scene.pendingDestroy[0];
                Scene.pendingDestroy.RemoveAt(0);
                Object.DestroyImmediate(obj);
            }
        }

        private sealed class LoopScheduler : TaskScheduler
        {
            private readonly Queue<Task> queue = new Queue<Task>();

            protected override void QueueTask(Task task)
            {
                lock (queue) queue.Enqueue(task);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return !taskWasPreviouslyQueued && SynchronizationContext.Current == context && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (queue) return queue.ToArray();
            }

            internal void RunQueued()
            {
                Task[] tasks;
                lock (queue)
                {
                    tasks = queue.ToArray();
                    queue.Clear();
                }
                foreach (Task task in tasks) TryExecuteTask(task);
            }

            internal void Clear()
            {
                lock (queue) queue.Clear();
            }
        }

        private sealed class LoopContext : SynchronizationContext
        {
            private readonly Queue<KeyValuePair<SendOrPostCallback, object>> queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (queue) queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                d(state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            internal void RunQueued()
            {
                KeyValuePair<SendOrPostCallback, object>[] items;
                lock (queue)
                {
                    items = queue.ToArray();
                    queue.Clear();
                }
                foreach (KeyValuePair<SendOrPostCallback, object> item in items)
                {
                    try
                    {
                        item.Key(item.Value);
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }

            internal void Clear()
            {
                lock (queue) queue.Clear();
            }
        }
    }
}
