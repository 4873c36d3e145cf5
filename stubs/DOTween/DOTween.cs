// Stand-in for the DOTween tweening asset (namespace DG.Tweening): not the vendor's code; only what the game calls.
// Tweens run on the engine stand-in's frame loop (EngineStandIn.FrameUpdating), timed by Time.deltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InCubic,
        OutCubic,
        InOutCubic,
        OutBounce,
        OutQuad
    }

    /// <summary>
    /// Creates tweens and advances every running one once a frame. Tweens play on creation; a tween put into a
    /// Sequence is advanced by that sequence instead.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();
        // Stands like DOTween's own scene object; when EngineStandIn.Reset destroys it, the frame subscription
        // and the running tweens are gone too and are set up anew.
        private static GameObject host;

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p);
        }

        /// <summary>A tween from the value the getter gives when the tween starts (after its delay) to endValue.</summary>
        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target = null)
        {
            T start = default(T);
            var tweener = new Tweener(duration, target);
            tweener.begin = () => start = getter();
            tweener.apply = p => setter(lerp(start, endValue, p));
            Add(tweener);
            return tweener;
        }

        internal static void Add(Tween tween)
        {
            if (host == null)
            {
                running.Clear();
                host = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(host);
                EngineStandIn.FrameUpdating -= Update;
                EngineStandIn.FrameUpdating += Update;
            }
            running.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            running.Remove(tween);
        }

        /// <summary>Kills the running tweens (not those inside a sequence) made on the target; returns how many.</summary>
        internal static int Kill(object target)
        {
            int count = 0;
            foreach (var tween in running)
                if (!tween.killed && !tween.completed && ReferenceEquals(tween.Target, target))
                {
                    tween.killed = true;
                    count++;
                }
            return count;
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (var tween in running.ToArray())
            {
                if (!running.Contains(tween))
                    continue;
                try
                {
                    if (tween.Advance(deltaTime))
                        running.Remove(tween);
                }
                catch (Exception e)
                {
                    running.Remove(tween);
                    Debug.LogException(e);
                }
            }
        }

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.InCubic:
                    return p * p * p;
                case Ease.OutCubic:
                    p -= 1f;
                    return p * p * p + 1f;
                case Ease.InOutCubic:
                    if (p < 0.5f)
                        return 4f * p * p * p;
                    p = 2f - 2f * p;
                    return 1f - p * p * p / 2f;
                case Ease.OutQuad:
                    return 1f - (1f - p) * (1f - p);
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (p < 1f / d)
                        return n * p * p;
                    if (p < 2f / d)
                        return n * (p -= 1.5f / d) * p + 0.75f;
                    if (p < 2.5f / d)
                        return n * (p -= 2.25f / d) * p + 0.9375f;
                    return n * (p -= 2.625f / d) * p + 0.984375f;
                default:
                    return p;
            }
        }
    }
}
