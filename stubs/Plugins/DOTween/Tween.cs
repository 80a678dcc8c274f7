// Stand-in for DOTween's Tween, Tweener and Sequence (plug-in not available here): called members only.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public object target;
        public TweenCallback onPlay;
        public TweenCallback onPause;
        public TweenCallback onRewind;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;
        internal TweenCallback onStart;

        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal float easeOvershootOrAmplitude = 1.70158f;
        internal float easePeriod;
        internal bool isSpeedBased;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isIndependentUpdate;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool isRelative;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal bool playedOnce;
        internal float elapsedDelay;
        internal float fullPosition;
        internal Sequence sequenceParent;

        internal bool DelayComplete
        {
            get { return elapsedDelay >= delay; }
        }

        internal float FullDuration
        {
            get
            {
                if (loops < 0)
                {
                    return duration <= 0f ? 0f : float.PositiveInfinity;
                }
                return duration * loops;
            }
        }

        internal int LoopIndexAt(float position)
        {
            if (duration <= 0f)
            {
                return 0;
            }
            int index = (int)Math.Floor(position / duration);
            if (loops >= 0 && index > loops - 1)
            {
                index = loops - 1;
            }
            return index < 0 ? 0 : index;
        }

        // Capture start values; false if the target is gone.
        internal abstract bool DoStartup();

        // Apply the tween at an eased factor of one loop.
        internal abstract void ApplyEased(float eased, int loopIndex);

        internal virtual void OnLoopRestart()
        {
        }

        internal bool Startup()
        {
            startupDone = true;
            bool ok;
            try
            {
                ok = DoStartup();
            }
            catch (Exception e)
            {
                TweenManager.ReportTargetError(this, e);
                ok = false;
            }
            return ok;
        }

        internal void Tick(float dt)
        {
            if (!active || !isPlaying)
            {
                return;
            }
            if (TweenManager.TargetIsGone(this))
            {
                TweenManager.KillSilently(this);
                return;
            }
            if (!DelayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (!startupDone && !Startup())
            {
                TweenManager.KillSilently(this);
                return;
            }
            if (!playedOnce)
            {
                playedOnce = true;
                Invoke(onStart);
                Invoke(onPlay);
                if (!active)
                {
                    return;
                }
            }
            Goto(fullPosition + (isBackwards ? -dt : dt));
        }

        // Move to a position over all loops, applying values and raising callbacks.
        internal void Goto(float to)
        {
            if (!startupDone && !Startup())
            {
                TweenManager.KillSilently(this);
                return;
            }
            float full = FullDuration;
            if (to < 0f)
            {
                to = 0f;
            }
            if (to > full)
            {
                to = full;
            }
            bool nested = sequenceParent != null;
            if (duration <= 0f)
            {
                fullPosition = to;
                if (!Apply(isBackwards ? 0f : 1f, 0, true))
                {
                    return;
                }
                Invoke(onUpdate);
                if (!isBackwards)
                {
                    Finish(nested);
                }
                return;
            }
            int previousLoop = LoopIndexAt(fullPosition);
            int newLoop = LoopIndexAt(to);
            if (newLoop > previousLoop)
            {
                int first = Math.Max(previousLoop, newLoop - 2);
                for (int loop = first; loop < newLoop; loop++)
                {
                    if (!ApplyLoopPosition(duration, loop))
                    {
                        return;
                    }
                    Invoke(onStepComplete);
                    if (!active)
                    {
                        return;
                    }
                    OnLoopRestart();
                }
            }
            else if (newLoop < previousLoop)
            {
                int first = Math.Min(previousLoop, newLoop + 2);
                for (int loop = first; loop > newLoop; loop--)
                {
                    if (!ApplyLoopPosition(0f, loop))
                    {
                        return;
                    }
                    OnLoopRestart();
                }
            }
            fullPosition = to;
            if (!ApplyLoopPosition(to - newLoop * duration, newLoop))
            {
                return;
            }
            Invoke(onUpdate);
            if (!active)
            {
                return;
            }
            if (!isBackwards && to >= full)
            {
                Invoke(onStepComplete);
                if (active)
                {
                    Finish(nested);
                }
            }
            else if (isBackwards && to <= 0f)
            {
                if (!nested)
                {
                    isPlaying = false;
                }
                Invoke(onRewind);
            }
            else
            {
                isComplete = false;
            }
        }

        private void Finish(bool nested)
        {
            if (isComplete)
            {
                return;
            }
            isComplete = true;
            if (!nested)
            {
                isPlaying = false;
            }
            Invoke(onComplete);
            if (!nested && active && autoKill)
            {
                TweenManager.Kill(this, false);
            }
        }

        private bool ApplyLoopPosition(float position, int loopIndex)
        {
            float p = position;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                p = duration - position;
            }
            float eased = EaseManager.Evaluate(easeType, p, duration, easeOvershootOrAmplitude, easePeriod);
            return Apply(eased, loopIndex, false);
        }

        private bool Apply(float eased, int loopIndex, bool zeroDuration)
        {
            try
            {
                ApplyEased(eased, loopIndex);
                return true;
            }
            catch (Exception e)
            {
                TweenManager.ReportTargetError(this, e);
                TweenManager.KillSilently(this);
                return false;
            }
        }

        /// <summary>
        /// Callback exceptions are always caught and logged as a warning here. DOTween catches them
        /// this way only while its safe mode is on; with safe mode off it lets them propagate.
        /// </summary>
        internal void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was taken care of (" + e.GetType().Name + ": " + e.Message + ")\n" + e.StackTrace);
            }
        }

        // Reached by the sequence that holds this tween.
        internal void GotoNested(float to)
        {
            if (!active)
            {
                return;
            }
            if (!playedOnce)
            {
                playedOnce = true;
                if (!startupDone && !Startup())
                {
                    active = false;
                    return;
                }
                Invoke(onStart);
                Invoke(onPlay);
            }
            if (to < FullDuration)
            {
                isComplete = false;
            }
            Goto(to);
        }

        internal void ResetToStart(bool includeDelay)
        {
            if (startupDone)
            {
                bool backwards = isBackwards;
                isBackwards = true;
                Goto(0f);
                isBackwards = backwards;
            }
            fullPosition = 0f;
            isComplete = false;
            if (includeDelay)
            {
                elapsedDelay = 0f;
            }
            OnLoopRestart();
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public float lastLocal = -1f;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastTweenInsertTime;
        private float lastSequencePosition = -1f;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal override bool DoStartup()
        {
            return true;
        }

        internal override void OnLoopRestart()
        {
            lastSequencePosition = -1f;
            for (int i = 0; i < items.Count; i++)
            {
                items[i].lastLocal = -1f;
            }
        }

        internal override void ApplyEased(float eased, int loopIndex)
        {
            float to = eased * duration;
            bool forward = to >= lastSequencePosition;
            int count = items.Count;
            for (int n = 0; n < count; n++)
            {
                if (!active)
                {
                    return;
                }
                Item item = items[forward ? n : count - 1 - n];
                if (item.callback != null)
                {
                    if (forward && lastSequencePosition < item.start && item.start <= to)
                    {
                        Invoke(item.callback);
                    }
                    continue;
                }
                float local = to - item.start;
                if (local < 0f)
                {
                    if (!item.tween.startupDone)
                    {
                        continue;
                    }
                    local = 0f;
                }
                float full = item.tween.FullDuration;
                if (local > full)
                {
                    local = full;
                }
                if (local == item.lastLocal)
                {
                    continue;
                }
                item.lastLocal = local;
                item.tween.isBackwards = !forward;
                item.tween.GotoNested(local);
            }
            lastSequencePosition = to;
        }

        internal void Insert(float at, Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null)
            {
                return;
            }
            TweenManager.Detach(t);
            t.sequenceParent = this;
            t.isPlaying = true;
            t.isSpeedBased = false;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            float start = at + t.delay;
            t.delay = 0f;
            t.elapsedDelay = 0f;
            items.Add(new Item { start = start, tween = t });
            lastTweenInsertTime = at;
            float end = start + t.FullDuration;
            if (end > duration)
            {
                duration = end;
            }
        }

        internal void Append(Tween t)
        {
            Insert(duration, t);
        }

        internal void Join(Tween t)
        {
            Insert(lastTweenInsertTime, t);
        }

        internal void AppendInterval(float interval)
        {
            lastTweenInsertTime = duration;
            duration += interval;
        }

        internal void InsertCallback(float at, TweenCallback callback)
        {
            items.Add(new Item { start = at, callback = callback });
            if (at > duration)
            {
                duration = at;
            }
        }

        private void Shift(float by)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].start += by;
            }
            lastTweenInsertTime += by;
            duration += by;
        }

        internal void KillChildren()
        {
            for (int i = 0; i < items.Count; i++)
            {
                Tween t = items[i].tween;
                if (t != null && t.active)
                {
                    t.active = false;
                    t.isPlaying = false;
                    t.Invoke(t.onKill);
                }
            }
        }

        internal bool Holds(object targetOrId)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Tween t = items[i].tween;
                if (t != null && (TweenManager.Matches(t, targetOrId) || (t is Sequence && ((Sequence)t).Holds(targetOrId))))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
