// Stand-in for DG.Tweening.DOVirtual (DOTween, absent here): tweens without a target. DelayedCall is an empty sequence
// of the given length whose callback fires at the end of every loop; Float passes the tweened value to a callback.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        // The game never changes Time.timeScale, so game time and unscaled time run alike here.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.duration = delay;
            sequence.onStepComplete = callback;
            return sequence;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.To(new TweenerCore<float, float, FloatOptions>(), null, duration, null,
                e => onVirtualUpdate(ShortcutExtensions.Lerp(from, to, e)));
        }
    }
}
