// Stand-in for DG.Tweening.Sequence (DOTween, absent here): a tween made of tweens, intervals and callbacks placed on
// its own timeline. Nested tweens leave the frame loop and are moved by the sequence (their delay shifts their place,
// an infinite loop count becomes 1); a callback fires once per loop when the timeline reaches it. On a new loop the
// nested tweens are put back to their start values, last first. A nested tween whose target is destroyed just stops.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> items = new List<Item>();

        internal Sequence DoInsert(float at, Tween tween)
        {
            tween.sequence = this;
            DOTween.Remove(tween);
            at += tween.delay;
            tween.delay = 0;
            if (tween.loops < 0) tween.loops = 1;
            items.Add(new Item { at = at, tween = tween });
            duration = Math.Max(duration, at + tween.FullDuration);
            return this;
        }

        internal Sequence DoInsertCallback(float at, TweenCallback callback)
        {
            items.Add(new Item { at = at, callback = callback });
            duration = Math.Max(duration, at);
            return this;
        }

        protected override void Apply(float time)
        {
            for (int i = 0; i < items.Count && !killed; i++)
            {
                Item item = items[i];
                if (time < item.at) continue;
                if (item.tween != null)
                {
                    item.tween.Goto(Math.Min(time - item.at, item.tween.FullDuration));
                }
                else if (!item.fired)
                {
                    item.fired = true;
                    Call(item.callback);
                }
            }
        }

        protected override void NextLoop()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].fired = false;
                if (items[i].tween != null) items[i].tween.Rewind();
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            NextLoop();
        }
    }
}
