/*
 * Schedules callbacks on Time.time. Each registration gets a TimerObject with a fresh id.
 * TimerManager's Update fires a timer once its delay has passed, either once at the end or every
 * frame until then. Timers are removed when they finish, or by id through RemoverTimer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityCommon
{
    public class TimerObject
    {
        public int ID;
        public float Delay;
        public float Duration;
        public float StartTime;
        public bool EveryFrame;
        public TimerManager.TimerDelegate Callback;

        public float Rate
        {
            get
            {
                if (Duration <= 0f)
                {
                    return 1f;
                }
                // Example: started at 10 with delay 0.5 and duration 2, Rate is 0 until 10.5, 0.5
                // at 11.5 and 1 from 12.5. A duration of zero or less gives 1 at once.
                return Mathf.Clamp01((Time.time - StartTime - Delay) / Duration);
            }
        }
    }

    public class TimerManager : SharedSingletonBehaviour<TimerManager>
    {
        public delegate void TimerDelegate(TimerObject timer);

        private int mNextID = 1;
        private List<TimerObject> mTimers = new List<TimerObject>();

        public int RegisterTimerTrigger(float delay, float duration, TimerDelegate callback, bool everyFrame)
        {
            TimerObject timer = new TimerObject();
            timer.ID = mNextID++;
            timer.Delay = delay;
            timer.Duration = duration;
            timer.StartTime = Time.time;
            timer.EveryFrame = everyFrame;
            timer.Callback = callback;
            mTimers.Add(timer);
            return timer.ID;
        }

        public void RemoverTimer(int id)
        {
            for (int i = 0; i < mTimers.Count; ++i)
            {
                if (mTimers[i].ID == id)
                {
                    mTimers.RemoveAt(i);
                    return;
                }
            }
        }

        void Update()
        {
            if (mTimers.Count == 0)
            {
                return;
            }
            float now = Time.time;
            // Iterates a copy so callbacks may register or remove timers; the Contains check skips
            // any timer removed earlier in this pass.
            TimerObject[] timers = mTimers.ToArray();
            for (int i = 0; i < timers.Length; ++i)
            {
                TimerObject timer = timers[i];
                if (!mTimers.Contains(timer) || now < timer.StartTime + timer.Delay)
                {
                    continue;
                }
                bool finished = timer.Rate >= 1f;
                if (finished)
                {
                    // A finished timer is removed before its last callback, so calling
                    // RemoverTimer inside that callback has nothing to remove.
                    mTimers.Remove(timer);
                }
                if ((finished || timer.EveryFrame) && timer.Callback != null)
                {
                    timer.Callback(timer);
                }
            }
        }
    }
}
