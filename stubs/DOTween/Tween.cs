// Stand-in for DOTween (DG.Tweening): the tween types, their enums and the static DOTween class.
// Tweens run on the engine stand-in's frames: a hidden "[DOTween]" object advances every live tween by
// Time.deltaTime in its Update (see DG.Tweening.Core.TweenManager).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum UpdateType { Normal, Late, Fixed, Manual }

    public enum AutoPlay { None, AutoPlaySequences, AutoPlayTweeners, All }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod = 0f;
        public static bool defaultAutoKill = true;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        public static float timeScale = 1f;

        public static void Init() { TweenManager.EnsureUpdater(); }

        public static int KillAll(bool complete = false) => TweenManager.Kill(null, complete, true);

        public static int Kill(object targetOrId, bool complete = false) => TweenManager.Kill(targetOrId, complete, false);

        public static int Complete(object targetOrId) => TweenManager.Complete(targetOrId);

        public static int CompleteAll() => TweenManager.Complete(null);

        public static bool IsTweening(object targetOrId) => TweenManager.IsTweening(targetOrId);

        public static int TotalPlayingTweens() => TweenManager.CountPlaying();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            TweenManager.Add(new TweenerCore<float>(getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b));

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            TweenManager.Add(new TweenerCore<int>(getter, setter, endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b));

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            TweenManager.Add(new TweenerCore<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b));

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            TweenManager.Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b));

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            TweenManager.Add(new TweenerCore<Color>(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b));
    }

    /// <summary>The base of every tween. Killed tweens stay inert objects (IsActive() false).</summary>
    public abstract class Tween
    {
        public object target;
        public object id;
        public float timeScale = 1f;
        public TweenCallback onPlay;
        public TweenCallback onPause;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;

        internal float duration;
        internal float delay;
        internal float delayLeft;
        internal float elapsed;
        internal int loops = 1;
        internal int completedLoops;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal Ease easeType = DOTween.defaultEaseType;
        internal float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
        internal float easePeriod = DOTween.defaultEasePeriod;
        internal EaseFunction customEase;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isIndependentUpdate;
        internal bool isRelative;
        internal bool active = true;
        internal bool playing = true;
        internal bool complete;

        public bool IsActive() => active;

        public bool IsPlaying() => active && playing && !complete;

        public bool IsComplete() => active && complete;

        public float Duration(bool includeLoops = true) =>
            includeLoops ? (loops < 0 ? float.PositiveInfinity : duration * loops) : duration;

        public float Elapsed(bool includeLoops = true) => includeLoops ? completedLoops * duration + elapsed : elapsed;

        public float ElapsedPercentage(bool includeLoops = true)
        {
            float total = Duration(includeLoops);
            if (float.IsInfinity(total)) total = duration;
            return total <= 0f ? 1f : Mathf.Clamp01(Elapsed(includeLoops) / total);
        }

        /// <summary>Stops the tween for good. With complete it first jumps to the end and fires OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Complete();
            if (!active) return;
            active = false;
            Fire(onKill);
        }

        /// <summary>Jumps to the end value and fires OnComplete (once); kills the tween when autoKill.</summary>
        public void Complete()
        {
            if (!active || complete) return;
            delayLeft = 0f;
            if (loops > 0) completedLoops = loops - 1;
            elapsed = duration;
            ApplyPosition();
            Finish();
        }

        internal void SetRelativeNow()
        {
            if (isRelative) return;
            isRelative = true;
            MakeRelative();
        }

        /// <summary>Sets the target's value at progress t, in loop units (0 = start, 1 = end, 2 = end of a 2nd
        /// incremental loop).</summary>
        internal abstract void Apply(float t);

        internal virtual void MakeRelative() { }

        internal virtual void ResetStart() { }

        internal bool TargetDestroyed()
        {
            var obj = target as UnityEngine.Object;
            return !ReferenceEquals(obj, null) && obj == null;
        }

        /// <summary>One frame. Returns false once the tween is over.</summary>
        internal bool Advance(float dt)
        {
            if (!active) return false;
            if (TargetDestroyed()) { active = false; return false; }
            if (!playing || complete) return active;
            dt *= timeScale * DOTween.timeScale;
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return true;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            elapsed += dt;
            if (duration > 0f)
            {
                while (elapsed >= duration && (loops < 0 || completedLoops < loops - 1))
                {
                    elapsed -= duration;
                    completedLoops++;
                    Fire(onStepComplete);
                    if (!active) return false;
                }
            }
            if (duration <= 0f || elapsed >= duration)
            {
                elapsed = duration;
                ApplyPosition();
                Fire(onUpdate);
                if (active && !complete) Finish();
                return active;
            }
            ApplyPosition();
            Fire(onUpdate);
            return active;
        }

        internal void ApplyPosition()
        {
            float p = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            switch (loopType)
            {
                case LoopType.Yoyo:
                    if (completedLoops % 2 == 1) Apply(Evaluate(1f - p));
                    else Apply(Evaluate(p));
                    break;
                case LoopType.Incremental:
                    Apply(completedLoops + Evaluate(p));
                    break;
                default:
                    Apply(Evaluate(p));
                    break;
            }
        }

        private float Evaluate(float p)
        {
            if (customEase != null) return customEase(p, 1f, easeOvershootOrAmplitude, easePeriod);
            return EaseManager.Evaluate(easeType, p, easeOvershootOrAmplitude, easePeriod);
        }

        private void Finish()
        {
            complete = true;
            if (loops != 1) Fire(onStepComplete);
            Fire(onComplete);
            if (autoKill && active)
            {
                active = false;
                Fire(onKill);
            }
        }

        internal void Restart()
        {
            if (!active) return;
            elapsed = 0f;
            completedLoops = 0;
            delayLeft = delay;
            complete = false;
            playing = true;
            ApplyPosition();
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogError("DOTween: an error inside a tween callback: " + e); }
        }
    }

    public abstract class Tweener : Tween
    {
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of one value read and written through a getter and a setter.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private readonly DOGetter<T> getter;
        internal T startValue;
        internal T endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            startValue = getter();
        }

        internal override void Apply(float t) => setter(lerp(startValue, endValue, t));

        internal override void MakeRelative()
        {
            if (add != null) endValue = add(startValue, endValue);
        }
    }

    /// <summary>Transform rotations in the four RotateModes.</summary>
    internal sealed class RotateTweener : Tweener
    {
        private readonly Transform transform;
        private readonly bool local;
        private readonly RotateMode mode;
        private readonly Quaternion startRotation;
        private readonly Vector3 startEuler;
        private Vector3 endValue;
        private Vector3 change;

        internal RotateTweener(Transform transform, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            this.transform = transform;
            this.local = local;
            this.mode = mode;
            this.endValue = endValue;
            this.duration = duration;
            target = transform;
            startRotation = local ? transform.localRotation : transform.rotation;
            startEuler = startRotation.eulerAngles;
            SetChange();
        }

        private void SetChange()
        {
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd || isRelative)
            {
                change = endValue;
                return;
            }
            change = endValue - startEuler;
            if (mode == RotateMode.Fast)
            {
                for (int i = 0; i < 3; i++)
                {
                    float c = change[i] % 360f;
                    if (c > 180f) c -= 360f;
                    else if (c < -180f) c += 360f;
                    change[i] = c;
                }
            }
        }

        internal override void MakeRelative() => SetChange();

        internal override void Apply(float t)
        {
            Quaternion rotation;
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    rotation = startRotation * Quaternion.Euler(change * t);
                    break;
                case RotateMode.WorldAxisAdd:
                    rotation = Quaternion.Euler(change * t) * startRotation;
                    break;
                default:
                    rotation = Quaternion.Euler(startEuler + change * t);
                    break;
            }
            if (local) transform.localRotation = rotation;
            else transform.rotation = rotation;
        }
    }

    /// <summary>Holds the live tweens and the hidden updater object.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent updater;

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureUpdater();
            tweens.Add(tween);
            return tween;
        }

        internal static void EnsureUpdater()
        {
            if (updater != null) return;
            var go = new GameObject("[DOTween]");
            updater = go.AddComponent<DOTweenComponent>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            if (tweens.Count == 0) return;
            // Tweens made by callbacks during this pass start on the next frame.
            var current = tweens.ToArray();
            foreach (var t in current)
            {
                if (t.active) t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }

        private static bool Matches(Tween t, object targetOrId) =>
            targetOrId == null || Equals(t.target, targetOrId) || Equals(t.id, targetOrId);

        internal static int Kill(object targetOrId, bool complete, bool all)
        {
            if (targetOrId == null && !all) return 0;
            int count = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !Matches(t, targetOrId)) continue;
                t.Kill(complete);
                count++;
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        internal static int Complete(object targetOrId)
        {
            int count = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.complete || !Matches(t, targetOrId)) continue;
                t.Complete();
                count++;
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        internal static bool IsTweening(object targetOrId)
        {
            foreach (var t in tweens)
                if (t.active && t.playing && !t.complete && targetOrId != null && Matches(t, targetOrId)) return true;
            return false;
        }

        internal static int CountPlaying()
        {
            int count = 0;
            foreach (var t in tweens)
                if (t.IsPlaying()) count++;
            return count;
        }
    }

    /// <summary>The hidden updater on the "[DOTween]" object.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
