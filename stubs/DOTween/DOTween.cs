// Stand-in for the DOTween library (DG.Tweening): the DOTween class, its delegates and enums. Tweens
// are advanced by the host's frame loop through HostUpdate / HostFixedUpdate and cleared by HostReset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// The eases the scripts use; OutQuad is the default of a new tweener.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InBack,
        OutBounce
    }

    /// <summary>
    /// Normal tweens advance each frame (scaled time unless SetUpdate(true)); Fixed ones at each
    /// fixed step.
    /// </summary>
    public enum UpdateType
    {
        Normal,
        Fixed
    }

    public static class DOTween
    {
        // Top-level tweens and sequences; a tween appended to a sequence leaves this list.
        private static readonly List<Tween> _tweens = new List<Tween>();

        #region Creation

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int>(null, () => getter(), x => setter(x), endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(null, () => getter(), x => setter(x), endValue, duration, LerpColor));
        }

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            _tweens.Add(sequence);
            return sequence;
        }

        internal static Tweener Add(Tweener tweener)
        {
            _tweens.Add(tweener);
            return tweener;
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        #endregion

        #region Control by target

        /// <summary>
        /// Kills the tweens started on the target. A GameObject also matches the tweens started
        /// on any of its components. Returns how many were killed.
        /// </summary>
        public static int Kill(object targetOrId)
        {
            int count = 0;
            foreach (Tween tween in _tweens.ToArray())
            {
                if (tween.active && Matches(tween, targetOrId))
                {
                    tween.active = false;
                    _tweens.Remove(tween);
                    count++;
                }
            }
            return count;
        }

        internal static int SetPlaying(object target, bool playing)
        {
            int count = 0;
            foreach (Tween tween in _tweens)
            {
                if (tween.active && Matches(tween, target) && tween.playing != playing)
                {
                    tween.playing = playing;
                    count++;
                }
            }
            return count;
        }

        private static bool Matches(Tween tween, object target)
        {
            if (target == null || tween.target == null) return false;
            if (ReferenceEquals(tween.target, target)) return true;
            GameObject gameObject = target as GameObject;
            Component component = tween.target as Component;
            return !ReferenceEquals(gameObject, null) && !ReferenceEquals(component, null)
                && ReferenceEquals(component.gameObject, gameObject);
        }

        #endregion

        #region Host hooks

        /// <summary>
        /// Called by the host each frame: Normal tweens advance by the scaled delta, or by the
        /// unscaled one after SetUpdate(true).
        /// </summary>
        internal static void HostUpdate(float scaledDelta, float unscaledDelta)
        {
            Step(UpdateType.Normal, scaledDelta, unscaledDelta);
        }

        /// <summary>
        /// Called by the host at each fixed step: Fixed tweens advance by the fixed delta.
        /// </summary>
        internal static void HostFixedUpdate(float fixedDelta)
        {
            Step(UpdateType.Fixed, fixedDelta, fixedDelta);
        }

        internal static void HostReset()
        {
            foreach (Tween tween in _tweens) tween.active = false;
            _tweens.Clear();
        }

        private static void Step(UpdateType updateType, float scaledDelta, float unscaledDelta)
        {
            // A snapshot: tweens started by callbacks during this step begin on the next one.
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!tween.active || tween.updateType != updateType) continue;
                if (tween.TargetDestroyed())
                {
                    tween.active = false;
                    continue;
                }
                if (!tween.playing) continue;

                tween.elapsed += tween.isIndependentUpdate ? unscaledDelta : scaledDelta;
                // A callback's exception reaches the host, as the scripts' own do; the tween ends.
                bool complete = true;
                try
                {
                    complete = tween.Goto(tween.elapsed);
                }
                finally
                {
                    if (complete) tween.active = false;
                }
            }
            _tweens.RemoveAll(t => !t.active);
        }

        #endregion

        #region Helpers

        internal static void Invoke(TweenCallback callback)
        {
            if (callback != null) callback();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InBack:
                    const float s = 1.70158f;
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return -t * (t - 2f);
            }
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t,
                a.a + (b.a - a.a) * t);
        }

        #endregion
    }
}
