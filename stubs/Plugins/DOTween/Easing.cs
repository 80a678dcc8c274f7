// Stand-in for DOTween's ease equations (plug-in not available here): the eases of the Ease enum.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        private const float PiOver2 = (float)(Math.PI * 0.5);
        private const float TwoPi = (float)(Math.PI * 2);

        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0f)
            {
                return 1f;
            }
            float t = time;
            float d = duration;
            float s = overshootOrAmplitude;
            switch (easeType)
            {
                case Ease.Linear:
                // A custom ease is treated as linear here because no curve or ease function is
                // passed in. DOTween evaluates INTERNAL_Custom with the tween's custom curve or
                // function.
                case Ease.INTERNAL_Custom:
                    return t / d;
                case Ease.InSine:
                    return -(float)Math.Cos(t / d * PiOver2) + 1f;
                case Ease.OutSine:
                    return (float)Math.Sin(t / d * PiOver2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t / d) - 1f);
                case Ease.InQuad:
                    t /= d;
                    return t * t;
                case Ease.Unset:
                case Ease.OutQuad:
                    t /= d;
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    t /= d * 0.5f;
                    if (t < 1f)
                    {
                        return 0.5f * t * t;
                    }
                    t -= 1f;
                    return -0.5f * (t * (t - 2f) - 1f);
                case Ease.InCubic:
                    t /= d;
                    return t * t * t;
                case Ease.OutCubic:
                    t = t / d - 1f;
                    return t * t * t + 1f;
                case Ease.InOutCubic:
                    t /= d * 0.5f;
                    if (t < 1f)
                    {
                        return 0.5f * t * t * t;
                    }
                    t -= 2f;
                    return 0.5f * (t * t * t + 2f);
                case Ease.InQuart:
                    t /= d;
                    return t * t * t * t;
                case Ease.OutQuart:
                    t = t / d - 1f;
                    return -(t * t * t * t - 1f);
                case Ease.InOutQuart:
                    t /= d * 0.5f;
                    if (t < 1f)
                    {
                        return 0.5f * t * t * t * t;
                    }
                    t -= 2f;
                    return -0.5f * (t * t * t * t - 2f);
                case Ease.InQuint:
                    t /= d;
                    return t * t * t * t * t;
                case Ease.OutQuint:
                    t = t / d - 1f;
                    return t * t * t * t * t + 1f;
                case Ease.InOutQuint:
                    t /= d * 0.5f;
                    if (t < 1f)
                    {
                        return 0.5f * t * t * t * t * t;
                    }
                    t -= 2f;
                    return 0.5f * (t * t * t * t * t + 2f);
                case Ease.InExpo:
                    return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t / d - 1f));
                case Ease.OutExpo:
                    return t == d ? 1f : -(float)Math.Pow(2, -10 * t / d) + 1f;
                case Ease.InOutExpo:
                    if (t == 0f)
                    {
                        return 0f;
                    }
                    if (t == d)
                    {
                        return 1f;
                    }
                    t /= d * 0.5f;
                    if (t < 1f)
                    {
                        return 0.5f * (float)Math.Pow(2, 10 * (t - 1f));
                    }
                    return 0.5f * (-(float)Math.Pow(2, -10 * (t - 1f)) + 2f);
                case Ease.InCirc:
                    t /= d;
                    return -((float)Math.Sqrt(1f - t * t) - 1f);
                case Ease.OutCirc:
                    t = t / d - 1f;
                    return (float)Math.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    t /= d * 0.5f;
                    if (t < 1f)
                    {
                        return -0.5f * ((float)Math.Sqrt(1f - t * t) - 1f);
                    }
                    t -= 2f;
                    return 0.5f * ((float)Math.Sqrt(1f - t * t) + 1f);
                case Ease.InElastic:
                    return InElastic(t, d, s, period);
                case Ease.OutElastic:
                    return OutElastic(t, d, s, period);
                case Ease.InOutElastic:
                    return InOutElastic(t, d, s, period);
                case Ease.InBack:
                    t /= d;
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t = t / d - 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    s *= 1.525f;
                    t /= d * 0.5f;
                    if (t < 1f)
                    {
                        return 0.5f * (t * t * ((s + 1f) * t - s));
                    }
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                case Ease.InBounce:
                    return 1f - OutBounce(d - t, d);
                case Ease.OutBounce:
                    return OutBounce(t, d);
                case Ease.InOutBounce:
                    if (t < d * 0.5f)
                    {
                        return (1f - OutBounce(d - t * 2f, d)) * 0.5f;
                    }
                    return OutBounce(t * 2f - d, d) * 0.5f + 0.5f;
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                    return Flash(easeType, t / d, s, period);
                case Ease.INTERNAL_Zero:
                    return 1f;
                default:
                    t /= d;
                    return -t * (t - 2f);
            }
        }

        private static float OutBounce(float t, float d)
        {
            t /= d;
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        private static void ElasticParams(float d, float defaultPeriod, ref float amplitude, ref float period, out float s)
        {
            if (period == 0f)
            {
                period = d * defaultPeriod;
            }
            if (amplitude < 1f)
            {
                amplitude = 1f;
                s = period / 4f;
            }
            else
            {
                s = period / TwoPi * (float)Math.Asin(1f / amplitude);
            }
        }

        private static float InElastic(float t, float d, float a, float p)
        {
            if (t == 0f)
            {
                return 0f;
            }
            t /= d;
            if (t == 1f)
            {
                return 1f;
            }
            float s;
            ElasticParams(d, 0.3f, ref a, ref p, out s);
            t -= 1f;
            return -(a * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t * d - s) * TwoPi / p));
        }

        private static float OutElastic(float t, float d, float a, float p)
        {
            if (t == 0f)
            {
                return 0f;
            }
            t /= d;
            if (t == 1f)
            {
                return 1f;
            }
            float s;
            ElasticParams(d, 0.3f, ref a, ref p, out s);
            return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * d - s) * TwoPi / p) + 1f;
        }

        private static float InOutElastic(float t, float d, float a, float p)
        {
            if (t == 0f)
            {
                return 0f;
            }
            t /= d * 0.5f;
            if (t == 2f)
            {
                return 1f;
            }
            float s;
            ElasticParams(d, 0.3f * 1.5f, ref a, ref p, out s);
            t -= 1f;
            if (t < 0f)
            {
                return -0.5f * (a * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t * d - s) * TwoPi / p));
            }
            return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * d - s) * TwoPi / p) * 0.5f + 1f;
        }

        private static float Flash(Ease easeType, float t, float flashes, float power)
        {
            int steps = Math.Max(1, (int)Math.Round(flashes));
            if (t >= 1f)
            {
                return steps % 2 == 1 ? 1f : 0f;
            }
            float scaled = t * steps;
            int step = (int)scaled;
            float inStep = scaled - step;
            float value = step % 2 == 0 ? inStep : 1f - inStep;
            float weight = 1f;
            if (easeType == Ease.InFlash)
            {
                weight = (step + 1f) / steps;
            }
            else if (easeType == Ease.OutFlash)
            {
                weight = 1f - (float)step / steps;
            }
            else if (easeType == Ease.InOutFlash)
            {
                float half = steps * 0.5f;
                weight = step < half ? (step + 1f) / half : (steps - step) / half;
            }
            if (power < 0f)
            {
                power = -power;
            }
            return value * (1f - power * (1f - Math.Min(1f, weight)));
        }
    }
}
