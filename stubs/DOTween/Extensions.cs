// Stand-in for DOTween (DG.Tweening): the shortcut extensions on engine objects (DOMove, DORotate, DOScale,
// DOFade...), the chained settings (OnComplete, SetEase...) and the tween controls (Pause, Play...).
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener Vector3To(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var t = new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
            t.target = target;
            return TweenManager.Add(t);
        }

        private static Tweener FloatTo(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = new TweenerCore<float>(getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);
            t.target = target;
            return TweenManager.Add(t);
        }

        private static Tweener ColorTo(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            var t = new TweenerCore<Color>(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b);
            t.target = target;
            return TweenManager.Add(t);
        }

        #region Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector3To(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTo(target, () => target.position.x, v => { var p = target.position; p.x = v; target.position = p; }, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTo(target, () => target.position.y, v => { var p = target.position; p.y = v; target.position = p; }, endValue, duration);

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTo(target, () => target.position.z, v => { var p = target.position; p.z = v; target.position = p; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector3To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTo(target, () => target.localPosition.x, v => { var p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTo(target, () => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTo(target, () => target.localPosition.z, v => { var p = target.localPosition; p.z = v; target.localPosition = p; }, endValue, duration);

        /// <summary>Fast turns the short way to the euler angles; FastBeyond360 goes the whole difference;
        /// WorldAxisAdd/LocalAxisAdd add the angles (more than 360 allowed) about the world/local axes.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            TweenManager.Add(new RotateTweener(target, false, endValue, duration, mode));

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            TweenManager.Add(new RotateTweener(target, true, endValue, duration, mode));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector3To(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            FloatTo(target, () => target.localScale.x, v => { var s = target.localScale; s.x = v; target.localScale = s; }, endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            FloatTo(target, () => target.localScale.y, v => { var s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);

        #endregion

        #region Renderers and UI

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            FloatTo(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            ColorTo(target, () => target.color, v => target.color = v, endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            FloatTo(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            ColorTo(target, () => target.color, v => target.color = v, endValue, duration);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            FloatTo(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration);

        #endregion

        #region Kill / Complete by target

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static int DOComplete(this Component target) => DOTween.Complete(target);

        #endregion
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onUpdate = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onKill = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onStepComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = ease;
            t.customEase = null;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = ease;
            t.easeOvershootOrAmplitude = overshoot;
            t.customEase = null;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = ease;
            t.easeOvershootOrAmplitude = amplitude;
            t.easePeriod = period;
            t.customEase = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = Ease.INTERNAL_Custom;
            t.customEase = (time, duration, overshoot, period) => animCurve.Evaluate(time / duration);
            return t;
        }

        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = Ease.INTERNAL_Custom;
            t.customEase = customEase;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.delay = delay;
            t.delayLeft = delay;
            return t;
        }

        /// <summary>loops -1 repeats forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }

        /// <summary>The end value becomes start + end.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t == null || !t.active || !isRelative) return t;
            t.SetRelativeNow();
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null && t.active) t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>isIndependentUpdate: the tween runs on Time.unscaledDeltaTime.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (t != null && t.active) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null && t.active) t.target = target;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null && t.active) t.id = id;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || !t.playing) return t;
            t.playing = false;
            Tween.Fire(t.onPause);
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.playing) return t;
            t.playing = true;
            Tween.Fire(t.onPlay);
            return t;
        }

        public static void TogglePause(this Tween t)
        {
            if (t == null || !t.active) return;
            if (t.playing) t.Pause();
            else t.Play();
        }

        public static void Restart(this Tween t) => t?.Restart();
    }
}
