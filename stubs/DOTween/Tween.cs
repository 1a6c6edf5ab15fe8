// Stand-in for DG.Tweening.Tween and Tweener (DOTween, absent here). A tween runs on the engine's frame loop in game
// time (DOTween.Update): after its delay it starts (start values are read, OnStart fires), then goes through its loops;
// each loop that ends fires the step callback (DelayedCall's), the last fires OnComplete and the tween is killed.
// Infinite loops (-1) never complete. A tween whose target object is destroyed is killed quietly. Killed tweens do
// nothing more; Kill(true) first completes a finite tween. An exception in a callback or a setter is reported to the
// engine's log (DOTween's safe mode) and does not stop other tweens; a failing setter kills its tween.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal Sequence sequence;
        internal bool killed;
        internal bool paused;
        internal bool started;
        internal bool completed;
        internal float elapsed;
        private int doneLoops;

        protected Tween()
        {
            DOTween.Add(this);
        }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        // Reads the start values when the tween starts.
        protected virtual void Startup()
        {
        }

        // Sets the state at the given time within one loop (0 to duration, already turned round for a Yoyo loop).
        protected abstract void Apply(float time);

        protected virtual void NextLoop()
        {
        }

        // Puts a tween nested in a sequence back to its start when the sequence loops.
        internal virtual void Rewind()
        {
            doneLoops = 0;
            completed = false;
        }

        // Moves the tween to the given time after its delay, firing the callbacks on the way.
        internal void Goto(float position)
        {
            if (killed || completed) return;
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                Call(onStart);
                if (killed) return;
            }
            bool end = position >= FullDuration;
            int loopsDone = end ? loops : duration > 0 ? (int)(position / duration) : doneLoops + 1;
            while (doneLoops < loopsDone)
            {
                Apply(LoopTime(duration));
                if (killed) return;
                doneLoops++;
                Call(onStepComplete);
                if (killed) return;
                if (!end || doneLoops < loopsDone) NextLoop();
            }
            if (!end)
            {
                if (duration > 0) Apply(LoopTime(position - doneLoops * duration));
                return;
            }
            completed = true;
            Call(onComplete);
            if (sequence == null) killed = true;
        }

        internal void DoKill(bool complete)
        {
            if (killed) return;
            if (complete && loops >= 0) Goto(FullDuration);
            killed = true;
        }

        // Runs a callback, if any, reporting its exception; false when it threw.
        internal static bool Call(TweenCallback callback)
        {
            if (callback == null) return true;
            try
            {
                callback();
                return true;
            }
            catch (Exception e)
            {
                UnityEngine.PlayerLoop.Report(e);
                return false;
            }
        }

        private float LoopTime(float time)
        {
            return loopType == LoopType.Yoyo && doneLoops % 2 == 1 ? duration - time : time;
        }
    }

    public abstract class Tweener : Tween
    {
        internal TweenCallback startup;
        internal Action<float> setter;

        protected override void Startup()
        {
            if (!Call(startup)) killed = true;
        }

        protected override void Apply(float time)
        {
            try
            {
                setter(Evaluate(ease, duration > 0 ? time / duration : 1));
            }
            catch (Exception e)
            {
                killed = true;
                UnityEngine.PlayerLoop.Report(e);
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (started && !killed) Apply(0);
        }

        // The standard easing curves (Penner's equations) over 0..1.
        private static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return -t * (t - 2);
            }
        }
    }
}
