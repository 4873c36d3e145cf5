// Stand-in for the DOTween tweening asset (namespace DG.Tweening): not the vendor's code; only what the game calls.
// Tween, Tweener and Sequence: a tween takes its start value when it starts, runs over its duration with its ease,
// then calls OnComplete; a tween whose target object was destroyed, or that was killed, stops silently.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float delay;
        internal Ease ease;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool playing = true;
        internal bool completed;
        internal bool killed;
        private bool started;
        private float position;

        internal abstract float Duration { get; }
        internal virtual object Target { get { return null; } }
        internal virtual bool TargetDestroyed { get { return false; } }
        internal virtual void Begin() { }
        internal abstract void Apply(float time);

        /// <summary>Advances a free-running tween by deltaTime; true once it is done.</summary>
        internal bool Advance(float deltaTime)
        {
            if (killed)
                return true;
            if (!playing)
                return false;
            position += deltaTime;
            return position >= delay && GoTo(position - delay);
        }

        /// <summary>Moves the tween to the given time after its delay; true once it is done.</summary>
        internal bool GoTo(float time)
        {
            if (TargetDestroyed)
                return completed = true;
            if (!started)
            {
                started = true;
                Begin();
            }
            float duration = Duration;
            Apply(Math.Min(time, duration));
            if (onUpdate != null)
                onUpdate();
            if (time < duration)
                return false;
            completed = true;
            if (onComplete != null)
                onComplete();
            return true;
        }
    }

    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly UnityEngine.Object target;
        internal Action begin;
        internal Action<float> apply;

        internal Tweener(float duration, UnityEngine.Object target)
        {
            this.duration = duration;
            this.target = target;
            ease = Ease.OutQuad;
        }

        internal override float Duration { get { return duration; } }
        internal override object Target { get { return target; } }
        internal override bool TargetDestroyed { get { return !ReferenceEquals(target, null) && target == null; } }
        internal override void Begin() { begin(); }
        internal override void Apply(float time) { apply(time < duration ? DOTween.Evaluate(ease, time / duration) : 1f); }
    }

    /// <summary>Tweens and callbacks placed on one timeline; each starts when the sequence's time reaches it.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override float Duration
        {
            get
            {
                float duration = 0;
                foreach (var child in children)
                    duration = Math.Max(duration, child.Key + child.Value.delay + child.Value.Duration);
                return duration;
            }
        }

        internal void Place(float atPosition, Tween tween)
        {
            DOTween.Remove(tween);
            int index = children.FindLastIndex(c => c.Key <= atPosition) + 1;
            children.Insert(index, new KeyValuePair<float, Tween>(atPosition, tween));
        }

        internal override void Apply(float time)
        {
            float duration = Duration;
            float eased = duration > 0 ? duration * DOTween.Evaluate(ease, time / duration) : time;
            foreach (var child in children.ToArray())
            {
                float start = child.Key + child.Value.delay;
                // At the sequence's end every child is run to its own end, whatever the float rounding.
                if (!child.Value.completed && (eased >= start || time >= duration))
                    child.Value.GoTo(time >= duration ? float.PositiveInfinity : eased - start);
            }
        }
    }

    internal sealed class CallbackTween : Tween
    {
        private readonly TweenCallback callback;

        internal CallbackTween(TweenCallback callback)
        {
            this.callback = callback;
        }

        internal override float Duration { get { return 0; } }
        internal override void Apply(float time) { callback(); }
    }
}
