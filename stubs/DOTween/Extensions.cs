// Stand-in for the DOTween tweening asset (namespace DG.Tweening): not the vendor's code; only what the game calls.
// Settings, sequence building and the shortcut tweens on Transform, RectTransform, Image and LayoutElement.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Place(s.Duration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Place(atPosition, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Place(s.Duration, new CallbackTween(callback));
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        /// <summary>Stops the tween where it is, without calling its OnComplete.</summary>
        public static void Kill(this Tween t)
        {
            // DOTween's Kill also takes an optional complete flag that first runs the tween to its
            // end, but this stub has no such flag; a killed free-running tween only stops being
            // advanced and leaves the running list on the next frame.
            t.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills the tweens made on the target, without calling their OnComplete; returns how many.</summary>
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes an optional complete flag, but this stub has none and
            // never runs the killed tweens to their end.
            return DOTween.Kill(target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, Snap(y, snapping), target.localPosition.z),
                endValue, duration, Lerp, target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Snap(y, snapping)),
                endValue, duration, Lerp, target);
        }

        /// <summary>Turns each axis the shorter way round to the end angles.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero, delta = Vector3.zero;
            var tweener = new Tweener(duration, target);
            tweener.begin = () =>
            {
                start = target.localEulerAngles;
                delta = new Vector3(Turn(endValue.x - start.x), Turn(endValue.y - start.y), Turn(endValue.z - start.z));
            };
            tweener.apply = p => target.localEulerAngles = start + delta * p;
            DOTween.Add(tweener);
            return tweener;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration, (a, b, p) => a + (b - a) * p, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Shakes localPosition along the strength vector, vibrato swings over the duration with a falling
        /// amplitude, and ends where it began (randomness is not applied).
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            var tweener = new Tweener(duration, target);
            tweener.ease = Ease.Linear;
            tweener.begin = () => start = target.localPosition;
            tweener.apply = p =>
            {
                Vector3 v = start + strength * ((1f - p) * Mathf.Sin(p * vibrato * 2f * Mathf.PI));
                target.localPosition = new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping));
            };
            DOTween.Add(tweener);
            return tweener;
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Make(() => target.color, c => target.color = c, endValue, duration, (a, b, p) => a + (b - a) * p, target);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Make(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a),
                endValue, duration, Lerp, target);
        }

        public static Tweener DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => new Vector2(target.preferredWidth, target.preferredHeight), v =>
            {
                target.preferredWidth = Snap(v.x, snapping);
                target.preferredHeight = Snap(v.y, snapping);
            }, endValue, duration, (a, b, p) => a + (b - a) * p, target);
        }

        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        private static float Snap(float value, bool snapping)
        {
            return snapping ? (float)Math.Round(value) : value;
        }

        private static float Turn(float degrees)
        {
            degrees %= 360f;
            return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
        }
    }
}
