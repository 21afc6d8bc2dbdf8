// Stand-in for DOTween (DG.Tweening): the shortcut extensions on engine objects and the chained settings.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Move(Transform t, Vector3 from, Vector3 to, float duration, bool local) =>
            TweenManager.Add(t, duration, p => { var v = Vector3.LerpUnclamped(from, to, p); if (local) t.localPosition = v; else t.position = v; });

        /// <summary>
        /// The snapping argument is ignored here and in DOLocalMove, DOLocalMoveX and DOLocalMoveY,
        /// so positions are never rounded, unlike DOTween, where true rounds every value to whole
        /// numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Move(target, target.position, endValue, duration, false);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Move(target, target.localPosition, endValue, duration, true);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.localPosition.x;
            return TweenManager.Add(target, duration, p => { var v = target.localPosition; v.x = from + (endValue - from) * p; target.localPosition = v; });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.localPosition.y;
            return TweenManager.Add(target, duration, p => { var v = target.localPosition; v.y = from + (endValue - from) * p; target.localPosition = v; });
        }

        /// Fast turns the short way to the euler angles; LocalAxisAdd adds the angles (more than 360 allowed) about the local axes.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = target.rotation;
            Vector3 euler = start.eulerAngles, d = endValue - euler;
            static float Short(float c) { c %= 360f; return c > 180f ? c - 360f : c < -180f ? c + 360f : c; }
            Vector3 change = mode == RotateMode.LocalAxisAdd ? endValue : new Vector3(Short(d.x), Short(d.y), Short(d.z));
            return TweenManager.Add(target, duration, p => target.rotation = mode == RotateMode.LocalAxisAdd ? start * Quaternion.Euler(change * p) : Quaternion.Euler(euler + change * p));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return TweenManager.Add(target, duration, p => target.localScale = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = target.color.a;
            return TweenManager.Add(target, duration, p => { var c = target.color; c.a = from + (endValue - from) * p; target.color = c; });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t.active) t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t.active) t.ease = ease;
            return t;
        }
    }
}
