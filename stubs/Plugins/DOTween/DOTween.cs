// Stand-in for DOTween's DOTween, DOVirtual and IDOTweenInit (plug-in not available here): called members only.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public class DOTween
    {
        public static readonly string Version = "1.2.000";
        public static bool useSafeMode = true;
        public static float timeScale = 1f;
        public static bool defaultRecyclable;
        public static bool defaultAutoKill = true;
        public static bool defaultAutoPlay = true;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        private static readonly IDOTweenInit initialized = new InitSettings();

        private sealed class InitSettings : IDOTweenInit
        {
            /// <summary>
            /// The capacities are ignored and the same settings object is returned. DOTween's
            /// SetCapacity uses them to size its tween and sequence pools.
            /// </summary>
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                return this;
            }
        }

        /// <summary>
        /// Init only copies each argument that has a value into the matching static default.
        /// DOTween's Init also creates its update component in the scene and sets up its tween
        /// managers.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (recycleAllByDefault.HasValue)
            {
                defaultRecyclable = recycleAllByDefault.Value;
            }
            if (useSafeMode.HasValue)
            {
                DOTween.useSafeMode = useSafeMode.Value;
            }
            if (logBehaviour.HasValue)
            {
                DOTween.logBehaviour = logBehaviour.Value;
            }
            return initialized;
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Register(s);
            return s;
        }

        internal static T Register<T>(T t) where T : Tween
        {
            t.easeType = t is Sequence ? Ease.Linear : defaultEaseType;
            t.easeOvershootOrAmplitude = defaultEaseOvershootOrAmplitude;
            t.easePeriod = defaultEasePeriod;
            t.autoKill = defaultAutoKill;
            t.isPlaying = defaultAutoPlay;
            TweenManager.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweeners.Property(getter, setter, endValue, duration, ValueOps.Float);
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return TweenManager.IsTweening(targetOrId, alsoCheckIfIsPlaying);
        }

        public static int Play(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Find(targetOrId))
            {
                if (!t.isPlaying && (!t.isComplete || t.isBackwards))
                {
                    t.Play();
                    n++;
                }
            }
            return n;
        }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Find(targetOrId))
            {
                if (t.isPlaying)
                {
                    t.Pause();
                    n++;
                }
            }
            return n;
        }

        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1f)
        {
            List<Tween> found = TweenManager.Find(targetOrId);
            foreach (Tween t in found)
            {
                t.Restart(includeDelay, changeDelayTo);
            }
            return found.Count;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> found = TweenManager.Find(targetOrId);
            foreach (Tween t in found)
            {
                TweenManager.Kill(t, complete);
            }
            return found.Count;
        }

    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, x =>
            {
                value = x;
                if (onVirtualUpdate != null)
                {
                    onVirtualUpdate(x);
                }
            }, to, duration);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage, 1f, DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEasePeriod);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType, float overshoot)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage, 1f, overshoot, DOTween.defaultEasePeriod);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType, float amplitude, float period)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage, 1f, amplitude, period);
        }

        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = DOTween.Sequence();
            s.AppendInterval(delay);
            s.OnStepComplete(callback);
            s.isIndependentUpdate = ignoreTimeScale;
            return s;
        }
    }
}
