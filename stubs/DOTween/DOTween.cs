// Stand-in for DG.Tweening.DOTween (DOTween, absent here): makes sequences and keeps the running tweens (a tween nested
// in a sequence leaves them). Its update runs in the engine's frame loop (PlayerLoop.FrameHooks) and moves every
// running, unpaused tween by the frame's game time; tweens made during that update start in the next frame. The
// engine's reset kills every running tween (a nested one then stops with its sequence).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            PlayerLoop.FrameHooks.Add(Update);
            PlayerLoop.ResetHooks.Add(Reset);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        // A tween nested in a sequence leaves the list: the sequence moves it from then on.
        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        internal static T To<T>(T tweener, object target, float duration, TweenCallback startup, System.Action<float> setter)
            where T : Tweener
        {
            tweener.target = target;
            tweener.duration = duration;
            tweener.startup = startup;
            tweener.setter = setter;
            return tweener;
        }

        // Kills (or completes, then kills) the running tweens of a target; tweens nested in a sequence are not among them.
        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed || tween.target != target) continue;
                tween.DoKill(complete);
                count++;
            }
            return count;
        }

        private static void Update()
        {
            float delta = Time.deltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed || tween.paused) continue;
                tween.elapsed += delta;
                if (tween.elapsed >= tween.delay) tween.Goto(tween.elapsed - tween.delay);
            }
            tweens.RemoveAll(t => t.killed);
        }

        private static void Reset()
        {
            foreach (Tween tween in tweens) tween.killed = true;
            tweens.Clear();
        }
    }
}
