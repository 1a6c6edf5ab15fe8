// Part of the stand-in for the Unity engine (absent here): the frame loop, the stand-in's one extra entry.
// PlayerLoop.Frame advances Time, runs the Task continuations and the work posted (Post) by earlier frames, then
// Starts, Updates, coroutines, FrameHooks (DOTween), end-of-frame coroutines and deferred destroys. Frame code runs
// under a SynchronizationContext of the loop (messages sent outside a frame too), so continuations that await or
// ask for it (TaskScheduler.FromCurrentSynchronizationContext) run on this thread in a later frame; a plain
// ContinueWith runs on the thread pool, as in Unity, where the engine's calls then throw (CheckMainThread). Reset
// clears all engine state for the tests.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<Action> FrameHooks = new List<Action>();
        internal static readonly List<Action> ResetHooks = new List<Action>();
        // Exceptions the loop caught from messages and coroutines (also logged, as Unity does).
        internal static readonly List<Exception> Errors = new List<Exception>();

        private static readonly LoopContext context = new LoopContext();
        // The thread that runs the frames (the test's or the host's); null until the first frame or reset.
        private static Thread mainThread;

        public static void Frame(float deltaTime = 1f / 60f)
        {
            mainThread = Thread.CurrentThread;
            RunOnLoop(() => RunFrame(deltaTime));
        }

        // Runs engine-driven code (a frame, or a message sent outside one, e.g. Awake on AddComponent from the host)
        // under the loop's SynchronizationContext.
        internal static void RunOnLoop(Action action)
        {
            if (SynchronizationContext.Current == context)
            {
                action();
                return;
            }
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        // Unity's engine calls throw on any thread but the main one; the error is also kept in Errors for the tests.
        internal static void CheckMainThread(string call)
        {
            if (mainThread != null && Thread.CurrentThread != mainThread)
            {
                var e = new UnityException(call + " can only be called from the main thread.");
                lock (Errors) Errors.Add(e);
                throw e;
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in Scene.objects.ToArray())
            {
                go.m_Destroyed = true;
                foreach (Component c in go.components) c.m_Destroyed = true;
            }
            mainThread = Thread.CurrentThread;
            Scene.Clear();
            Canvas.all.Clear();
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

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
