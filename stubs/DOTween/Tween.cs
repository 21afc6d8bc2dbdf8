// Stand-in for DOTween (DG.Tweening): tweens, their eases and the hidden "[DOTween]" object that advances every live tween
// by Time.deltaTime in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { InOutSine = 4, OutQuad = 6 }

    public enum RotateMode { Fast = 0, LocalAxisAdd = 3 }

    /// A killed or finished tween stays an inert object.
    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;   // DOTween's default
        internal Action<float> apply;        // sets the target's value at eased progress 0..1
        internal TweenCallback onComplete;
        internal bool active = true;

        /// Stops the tween for good; with COMPLETE it first jumps to the end and fires OnComplete.
        public void Kill(bool complete = false)
        {
            if (active && complete) { elapsed = duration; Advance(0f); }
            active = false;
        }

        /// One frame: the value at the new time, and at the end OnComplete.
        internal void Advance(float dt)
        {
            if (target is UnityEngine.Object o && o == null) { active = false; return; }
            elapsed = Math.Min(elapsed + dt, duration);
            float t = duration > 0f ? elapsed / duration : 1f;
            apply(ease == Ease.InOutSine ? -0.5f * (MathF.Cos(MathF.PI * t) - 1f) : -t * (t - 2f));
            if (t < 1f) return;
            active = false;
            try { onComplete?.Invoke(); }
            catch (Exception e) { Debug.LogError("DOTween: an error inside a tween callback: " + e); }
        }
    }

    public class Tweener : Tween { internal Tweener() { } }

    internal static class TweenManager
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static DOTweenComponent s_updater;

        internal static Tweener Add(object target, float duration, Action<float> apply)
        {
            if (s_updater == null) s_updater = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            var t = new Tweener { target = target, duration = duration, apply = apply };
            s_tweens.Add(t);
            return t;
        }

        /// Tweens made by callbacks during this pass start on the next frame.
        internal static void Update(float dt)
        {
            foreach (var t in s_tweens.ToArray()) if (t.active) t.Advance(dt);
            s_tweens.RemoveAll(t => !t.active);
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => TweenManager.Update(Time.deltaTime);
    }
}
