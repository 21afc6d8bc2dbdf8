// Stand-in for DOTween (DG.Tweening): the easing curves (Robert Penner's standard equations, as DOTween uses).
using System;

namespace DG.Tweening.Core
{
    public static class EaseManager
    {
        private const float PiOver2 = MathF.PI * 0.5f;
        private const float TwoPi = MathF.PI * 2f;

        /// <summary>Eased progress for the linear progress t in 0..1.</summary>
        public static float Evaluate(Ease ease, float t, float overshootOrAmplitude, float period)
        {
            float s = overshootOrAmplitude;
            switch (ease)
            {
                case Ease.Unset: return Evaluate(DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType, t, s, period);
                case Ease.Linear: return t;
                case Ease.InSine: return -MathF.Cos(t * PiOver2) + 1f;
                case Ease.OutSine: return MathF.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t;
                    t -= 1f;
                    return -0.5f * (t * (t - 2f) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutCubic:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t + 2f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1f; return -(t * t * t * t - 1f);
                case Ease.InOutQuart:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t;
                    t -= 2f;
                    return -0.5f * (t * t * t * t - 2f);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
                case Ease.InOutQuint:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t * t * t + 2f);
                case Ease.InExpo: return t == 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo: return t == 1f ? 1f : -MathF.Pow(2f, -10f * t) + 1f;
                case Ease.InOutExpo:
                    if (t == 0f) return 0f;
                    if (t == 1f) return 1f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * MathF.Pow(2f, 10f * (t - 1f));
                    return 0.5f * (-MathF.Pow(2f, -10f * (t - 1f)) + 2f);
                case Ease.InCirc: return -(MathF.Sqrt(1f - t * t) - 1f);
                case Ease.OutCirc: t -= 1f; return MathF.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    t *= 2f;
                    if (t < 1f) return -0.5f * (MathF.Sqrt(1f - t * t) - 1f);
                    t -= 2f;
                    return 0.5f * (MathF.Sqrt(1f - t * t) + 1f);
                case Ease.InElastic: return InElastic(t, s, period);
                case Ease.OutElastic: return OutElastic(t, s, period);
                case Ease.InOutElastic: return InOutElastic(t, s, period);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    s *= 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce:
                    if (t < 0.5f) return (1f - OutBounce(1f - t * 2f)) * 0.5f;
                    return OutBounce(t * 2f - 1f) * 0.5f + 0.5f;
                case Ease.INTERNAL_Zero: return 1f;
                default: return -t * (t - 2f);
            }
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        private static void ElasticShape(float period, float defaultPeriod, ref float amplitude, out float p, out float s)
        {
            p = period == 0f ? defaultPeriod : period;
            if (amplitude < 1f)
            {
                amplitude = 1f;
                s = p / 4f;
            }
            else s = p / TwoPi * MathF.Asin(1f / amplitude);
        }

        private static float InElastic(float t, float a, float period)
        {
            if (t == 0f) return 0f;
            if (t == 1f) return 1f;
            ElasticShape(period, 0.3f, ref a, out float p, out float s);
            t -= 1f;
            return -(a * MathF.Pow(2f, 10f * t) * MathF.Sin((t - s) * TwoPi / p));
        }

        private static float OutElastic(float t, float a, float period)
        {
            if (t == 0f) return 0f;
            if (t == 1f) return 1f;
            ElasticShape(period, 0.3f, ref a, out float p, out float s);
            return a * MathF.Pow(2f, -10f * t) * MathF.Sin((t - s) * TwoPi / p) + 1f;
        }

        private static float InOutElastic(float t, float a, float period)
        {
            if (t == 0f) return 0f;
            t *= 2f;
            if (t == 2f) return 1f;
            ElasticShape(period, 0.3f * 1.5f, ref a, out float p, out float s);
            t -= 1f;
            if (t < 0f) return -0.5f * (a * MathF.Pow(2f, 10f * t) * MathF.Sin((t - s) * TwoPi / p));
            return a * MathF.Pow(2f, -10f * t) * MathF.Sin((t - s) * TwoPi / p) * 0.5f + 1f;
        }
    }
}
