// Stand-in for the DOTween library (DG.Tweening): Tween, Tweener and Sequence, the running tweens.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A running tween. It starts on its first update, reads its start value then, and is killed
    /// when it completes (after OnComplete) or when its target is destroyed.
    /// </summary>
    public abstract class Tween
    {
        // Float sums of frame lengths fall a hair short of the exact duration.
        private const float Epsilon = 1e-4f;

        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool isIndependentUpdate;
        internal bool updateSet;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float time);

        /// <summary>
        /// Moves the tween to time seconds from its start; returns true when it completes.
        /// </summary>
        internal bool Goto(float time)
        {
            if (TargetDestroyed()) return true;
            if (!started)
            {
                started = true;
                Startup();
            }
            bool complete = time >= duration - Epsilon;
            Apply(complete ? duration : Math.Max(time, 0f));
            DOTween.Invoke(onUpdate);
            if (complete) DOTween.Invoke(onComplete);
            return complete;
        }

        internal bool TargetDestroyed()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }
    }

    public abstract class Tweener : Tween
    {
        /// <summary>
        /// From(): the target jumps to the given value now and tweens back to its current one.
        /// </summary>
        internal abstract void SetFrom();
    }

    /// <summary>
    /// A tweener of one value of type T, read and written through a getter and a setter.
    /// </summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        private readonly Func<T, T, T> _adjustStart;
        internal T startValue;
        internal T endValue;
        // A punch evaluates its own shape, so it takes the raw time.
        internal bool rawTime;

        internal TweenerCore(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> adjustStart = null)
        {
            this.target = target;
            this.duration = duration;
            this.endValue = endValue;
            _getter = getter;
            _setter = setter;
            _lerp = lerp;
            _adjustStart = adjustStart;
        }

        internal override void Startup()
        {
            startValue = _getter();
            if (_adjustStart != null) startValue = _adjustStart(startValue, endValue);
        }

        internal override void Apply(float time)
        {
            float t = duration > 0f ? time / duration : 1f;
            if (t > 1f) t = 1f;
            _setter(_lerp(startValue, endValue, rawTime ? t : DOTween.Evaluate(ease, t)));
        }

        internal override void SetFrom()
        {
            if (started) return;
            started = true;
            startValue = endValue;
            endValue = _getter();
            _setter(startValue);
        }
    }

    /// <summary>
    /// Tweens played one after another on the sequence's own clock.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _children = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void AppendTween(Tween tween)
        {
            DOTween.Remove(tween);
            _children.Add(new KeyValuePair<float, Tween>(duration, tween));
            duration += tween.duration;
            // The appended tween runs on the sequence's clock; its SetUpdate carries over to the
            // sequence unless the sequence set its own.
            if (!updateSet && tween.updateSet)
            {
                updateType = tween.updateType;
                isIndependentUpdate = tween.isIndependentUpdate;
            }
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float time)
        {
            float sequenceTime = duration > 0f ? DOTween.Evaluate(ease, time / duration) * duration : 0f;
            foreach (KeyValuePair<float, Tween> child in _children)
            {
                Tween tween = child.Value;
                if (!tween.active || sequenceTime < child.Key) continue;
                if (tween.Goto(sequenceTime - child.Key)) tween.active = false;
            }
        }
    }
}
