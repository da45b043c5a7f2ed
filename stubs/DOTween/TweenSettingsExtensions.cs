// Stand-in for the DOTween library (DG.Tweening): the chained settings of a tween (SetEase, SetUpdate,
// From, OnUpdate, OnComplete) and Sequence.Append.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// True: the tween runs on unscaled time, so it plays while Time.timeScale is 0.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return t.SetUpdate(UpdateType.Normal, isIndependentUpdate);
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            t.updateType = updateType;
            t.isIndependentUpdate = isIndependentUpdate;
            t.updateSet = true;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.SetFrom();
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
            s.AppendTween(t);
            return s;
        }
    }
}
