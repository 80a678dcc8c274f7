// Stand-in for DOTween's TweenExtensions (plug-in not available here): called members only.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>
        /// A null, killed or nested tween is ignored by every control call here, with no log at any
        /// level. DOTween ignores these calls too, but logs a warning for them when its log
        /// behaviour is Verbose.
        /// </summary>
        private static bool Controllable(Tween t)
        {
            return t != null && t.active && t.sequenceParent == null;
        }

        public static void Complete(this Tween t)
        {
            Complete(t, false);
        }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (Controllable(t))
            {
                TweenManager.Complete(t, withCallbacks);
            }
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (!Controllable(t))
            {
                return;
            }
            t.elapsedDelay = t.delay;
            if (!t.playedOnce)
            {
                t.playedOnce = true;
                if (!t.startupDone && !t.Startup())
                {
                    TweenManager.KillSilently(t);
                    return;
                }
                t.Invoke(t.onStart);
            }
            t.isPlaying = andPlay;
            t.isComplete = false;
            t.Goto(to);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (Controllable(t))
            {
                TweenManager.Kill(t, complete);
            }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Controllable(t) && t.isPlaying)
            {
                t.isPlaying = false;
                t.Invoke(t.onPause);
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (Controllable(t) && !t.isPlaying)
            {
                if (t.isComplete && !t.isBackwards)
                {
                    return t;
                }
                t.isPlaying = true;
                if (t.playedOnce)
                {
                    t.Invoke(t.onPlay);
                }
            }
            return t;
        }


        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!Controllable(t))
            {
                return;
            }
            t.ResetToStart(includeDelay);
            if (changeDelayTo >= 0f)
            {
                t.delay = changeDelayTo;
                t.elapsedDelay = 0f;
            }
            t.isBackwards = false;
            t.isPlaying = true;
            if (t.playedOnce)
            {
                t.Invoke(t.onPlay);
            }
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!Controllable(t))
            {
                return;
            }
            t.ResetToStart(includeDelay);
            t.isPlaying = false;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
            {
                return 0f;
            }
            if (t.isSpeedBased && !t.startupDone)
            {
                return 0f;
            }
            return includeLoops ? (t.loops < 0 ? float.PositiveInfinity : t.FullDuration) : t.duration;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
            {
                return 0f;
            }
            if (includeLoops || t.duration <= 0f)
            {
                return t.fullPosition;
            }
            return t.fullPosition - t.LoopIndexAt(t.fullPosition) * t.duration;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.active && t.isComplete;
        }

        public static bool IsInitialized(this Tween t)
        {
            return t != null && t.active && t.startupDone;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }
    }
}
