// Stand-in for UnityEngine.MonoBehaviour, Coroutine and the coroutine yields (Unity engine, absent here):
// StartCoroutine runs the routine at once up to its first yield; PlayerLoop.Frame resumes it. Yields: null (next
// frame), WaitForSeconds (scaled time), WaitForSecondsRealtime, WaitForEndOfFrame, a Coroutine (until it ends), a
// nested IEnumerator (run to its end first) and CustomYieldInstruction (while keepWaiting). An exception ends only
// its own coroutine and is logged.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.CheckMainThread("StartCoroutine");
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_Destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Scene.coroutines.Add(coroutine);
            PlayerLoop.RunOnLoop(coroutine.Step);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Scene.coroutines.ToArray())
            {
                if (c.owner == this && c.stack.Contains(routine)) c.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Scene.coroutines.ToArray())
            {
                if (c.owner == this) c.Stop();
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private object wait;
        private int waitFrame;
        private float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            Scene.coroutines.Remove(this);
        }

        internal bool WaitsForEndOfFrame { get { return wait is WaitForEndOfFrame; } }

        internal bool Ready()
        {
            if (done) return false;
            if (WaitsForEndOfFrame) return false;
            if (Time.frameCount <= waitFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= waitUntil;
            if (wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= waitUntil;
            Coroutine other = wait as Coroutine;
            return other == null || other.done;
        }

        internal void Step()
        {
            while (!done)
            {
                if (owner.m_Destroyed)
                {
                    Stop();
                    return;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Stop();
                    PlayerLoop.Report(e);
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = current;
                waitFrame = Time.frameCount;
                WaitForSeconds seconds = current as WaitForSeconds;
                WaitForSecondsRealtime realtime = current as WaitForSecondsRealtime;
                if (seconds != null) waitUntil = Time.time + seconds.seconds;
                if (realtime != null) waitUntil = Time.realtimeSinceStartup + realtime.seconds;
                return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Unity derives this from CustomYieldInstruction, so there it is an IEnumerator; here it is a
    /// plain YieldInstruction that Ready checks by type.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }
}
