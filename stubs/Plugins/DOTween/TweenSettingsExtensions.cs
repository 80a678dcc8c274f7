// Stand-in for DOTween's TweenSettingsExtensions (plug-in not available here): called members only.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t) where T : Tween
        {
            return SetAutoKill(t, true);
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && t.active)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null && t.active)
            {
                t.id = id;
            }
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null && t.active)
            {
                t.target = target;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, t == null ? LoopType.Restart : t.loopType);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
            {
                t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
                t.easePeriod = DOTween.defaultEasePeriod;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = overshoot;
            }
            return t;
        }

        /// <summary>
        /// Does nothing here; in DOTween it marks the tween to be pooled for reuse once it is
        /// killed.
        /// </summary>
        public static T SetRecyclable<T>(this T t) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// The recyclable argument is ignored, unlike DOTween, where it decides whether this tween
        /// is pooled after it is killed.
        /// </summary>
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween
        {
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (t != null && t.active)
            {
                // UpdateType.Manual is stored as Normal in this stub, whereas in DOTween a Manual
                // tween advances only through DOTween.ManualUpdate.
                t.updateType = updateType == UpdateType.Manual ? UpdateType.Normal : updateType;
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null && !t.startupDone)
            {
                t.delay = delay < 0f ? 0f : delay;
            }
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            return SetRelative(t, true);
        }

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (t != null && t.active && !t.startupDone && !(t is Sequence))
            {
                t.isRelative = isRelative;
            }
            return t;
        }

        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            return SetSpeedBased(t, true);
        }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
        {
            if (t != null && t.active && !t.startupDone && t.sequenceParent == null && !(t is Sequence))
            {
                t.isSpeedBased = isSpeedBased;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onStart = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onUpdate = action;
            }
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onStepComplete = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onKill = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.Append(t);
            }
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null && s.active)
            {
                s.Join(t);
            }
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && s.active)
            {
                s.Insert(atPosition, t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active)
            {
                s.AppendInterval(interval);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.active && callback != null)
            {
                s.InsertCallback(s.duration, callback);
            }
            return s;
        }
    }
}
