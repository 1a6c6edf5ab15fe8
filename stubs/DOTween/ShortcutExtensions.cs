// Stand-in for DOTween's shortcut extensions (DG.Tweening ShortcutExtensions, DOTweenModuleUI, DOTweenModuleSprite;
// absent here): tweens of a component's property from its value when the tween starts to the given end value. The
// component is the tween's target (DOKill finds the tweens by it). Rotation is tweened as Euler angles.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using static DG.Tweening.ShortcutExtensions;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return FromStart(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => target.position, (from, e) => target.position = Lerp(from, endValue, e));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return FromStart(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration, () => target.position.y,
                (from, e) => target.position = new Vector3(target.position.x, Lerp(from, endValue, e), target.position.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return FromStart(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => target.localScale, (from, e) => target.localScale = Lerp(from, endValue, e));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Fast turns each axis the short way to the end angles, FastBeyond360 goes to them as given, LocalAxisAdd adds them.
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = endValue;
            return DOTween.To(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), target, duration,
                () =>
                {
                    from = target.rotation.eulerAngles;
                    // This stub adds the end value to the world Euler angles. DOTween's
                    // LocalAxisAdd instead rotates about the transform's own local axes, so the
                    // two differ on a turned or nested object.
                    if (mode == RotateMode.LocalAxisAdd) to = from + endValue;
                    if (mode == RotateMode.Fast) to = from + new Vector3(Turn(endValue.x - from.x), Turn(endValue.y - from.y), Turn(endValue.z - from.z));
                },
                e => target.rotation = Quaternion.Euler(Lerp(from, to, e)));
        }

        // Swings about the start angles by up to strength, vibrato half-swings, back to the start at the end; no randomness.
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            Tweener tweener = FromStart(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => target.rotation.eulerAngles,
                (from, e) => target.rotation = Quaternion.Euler(from + strength * ((float)Math.Sin(e * vibrato * Math.PI) * (fadeOut ? 1 - e : 1))));
            tweener.ease = Ease.Linear;
            return tweener;
        }

        // A shortcut's tween: get reads the value when the tween starts; set is given that start value and the eased
        // 0..1 of each frame.
        internal static T FromStart<T, TValue>(T tweener, Component target, float duration, Func<TValue> get, Action<TValue, float> set)
            where T : Tweener
        {
            TValue from = default(TValue);
            return DOTween.To(tweener, target, duration, () => from = get(), e => set(from, e));
        }

        internal static float Lerp(float a, float b, float e)
        {
            return a + (b - a) * e;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return a + (b - a) * e;
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float e)
        {
            return a + (b - a) * e;
        }

        internal static Color Lerp(Color a, Color b, float e)
        {
            return new Color(Lerp(a.r, b.r, e), Lerp(a.g, b.g, e), Lerp(a.b, b.b, e), Lerp(a.a, b.a, e));
        }

        private static float Turn(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return FromStart(new TweenerCore<Vector2, Vector2, VectorOptions>(), target, duration,
                () => target.anchoredPosition, (from, e) => target.anchoredPosition = Lerp(from, endValue, e));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return FromStart(new TweenerCore<Vector2, Vector2, VectorOptions>(), target, duration, () => target.anchoredPosition.x,
                (from, e) => target.anchoredPosition = new Vector2(Lerp(from, endValue, e), target.anchoredPosition.y));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return FromStart(new TweenerCore<Vector2, Vector2, VectorOptions>(), target, duration, () => target.anchoredPosition.y,
                (from, e) => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Lerp(from, endValue, e)));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return FromStart(new TweenerCore<Vector2, Vector2, VectorOptions>(), target, duration,
                () => target.sizeDelta, (from, e) => target.sizeDelta = Lerp(from, endValue, e));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration)
        {
            return FromStart(new TweenerCore<Vector2, Vector2, VectorOptions>(), target, duration,
                () => new Vector2(target.preferredWidth, target.preferredHeight),
                (from, e) =>
                {
                    Vector2 size = Lerp(from, endValue, e);
                    target.preferredWidth = size.x;
                    target.preferredHeight = size.y;
                });
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return FromStart(new TweenerCore<Color, Color, ColorOptions>(), target, duration,
                () => target.color, (from, e) => target.color = Lerp(from, endValue, e));
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return FromStart(new TweenerCore<Color, Color, ColorOptions>(), target, duration, () => target.color.a,
                (from, e) => target.color = new Color(target.color.r, target.color.g, target.color.b, Lerp(from, endValue, e)));
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return FromStart(new TweenerCore<float, float, FloatOptions>(), target, duration,
                () => target.alpha, (from, e) => target.alpha = Lerp(from, endValue, e));
        }
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return FromStart(new TweenerCore<Color, Color, ColorOptions>(), target, duration,
                () => target.color, (from, e) => target.color = Lerp(from, endValue, e));
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return FromStart(new TweenerCore<Color, Color, ColorOptions>(), target, duration, () => target.color.a,
                (from, e) => target.color = new Color(target.color.r, target.color.g, target.color.b, Lerp(from, endValue, e)));
        }
    }
}
