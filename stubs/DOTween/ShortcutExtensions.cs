// Stand-in for the DOTween library (DG.Tweening): the DO... shortcuts on Unity components, and
// DOKill / DOPause / DOPlay by target.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        #region Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3>(target, () => target.position, x => target.position = x,
                endValue, duration, DOTween.LerpVector3));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3>(target, () => target.localPosition,
                x => target.localPosition = x, endValue, duration, DOTween.LerpVector3));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3>(target, () => target.localScale, x => target.localScale = x,
                endValue, duration, DOTween.LerpVector3));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Rotates to the end euler angles, each axis the short way round; after From() it unwinds
        /// from the given angles as written.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3>(target, () => target.eulerAngles,
                x => target.rotation = Quaternion.Euler(x.x, x.y, x.z), endValue, duration, DOTween.LerpVector3,
                (start, end) => new Vector3(ShortWay(start.x, end.x), ShortWay(start.y, end.y), ShortWay(start.z, end.z))));
        }

        /// <summary>
        /// Shakes the scale by punch, vibrato times, each swing smaller, and back to the start scale.
        /// Elasticity (0-1) is how far the swings go past the start scale.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, x => target.localScale = x, punch, duration, vibrato,
                elasticity);
        }

        /// <summary>
        /// Shakes the local position by punch, as DOPunchScale does the scale.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1f)
        {
            return Punch(target, () => target.localPosition, x => target.localPosition = x, punch, duration, vibrato,
                elasticity);
        }

        private static Tweener Punch(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 punch,
            float duration, int vibrato, float elasticity)
        {
            TweenerCore<Vector3> tweener = new TweenerCore<Vector3>(target, getter, setter, punch, duration,
                (start, amount, t) =>
                {
                    float swing = (float)Math.Sin(t * vibrato * Math.PI) * (1f - t);
                    if (swing < 0f) swing *= elasticity;
                    return start + amount * swing;
                });
            tweener.rawTime = true;
            return DOTween.Add(tweener);
        }

        private static float ShortWay(float start, float end)
        {
            float difference = (end - start) % 360f;
            if (difference > 180f) difference -= 360f;
            if (difference < -180f) difference += 360f;
            return end - difference;
        }

        #endregion

        #region Renderers, UI, sound and camera

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Color>(target, () => target.color, x => target.color = x,
                endValue, duration, DOTween.LerpColor));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Color>(target, () => target.color, x => target.color = x,
                endValue, duration, DOTween.LerpColor));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<float>(target, () => target.color.a, x =>
            {
                Color color = target.color;
                color.a = x;
                target.color = color;
            }, endValue, duration, DOTween.LerpFloat));
        }

        /// <summary>
        /// The end volume is used as given in this stub; DOTween clamps it to the range 0 to 1
        /// before tweening.
        /// </summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<float>(target, () => target.volume, x => target.volume = x,
                endValue, duration, DOTween.LerpFloat));
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<float>(target, () => target.orthographicSize,
                x => target.orthographicSize = x, endValue, duration, DOTween.LerpFloat));
        }

        #endregion

        #region Control

        /// <summary>
        /// This stub has no complete argument. DOTween's DOKill(bool complete = false) can first
        /// send the killed tweens to their end values.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.SetPlaying(target, false);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.SetPlaying(target, true);
        }

        #endregion
    }
}
