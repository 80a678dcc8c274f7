/*
 * Numbered repeating timers driven by Time.time. StartTimer returns an id. Update fires each timer
 * whose time has come at most once per frame and passes the running tick count. A timer with a
 * nonzero Count stops after that many ticks; a timer with Count 0 repeats until stopped. The
 * Stopped flag lets Update's snapshot skip timers that were removed during the frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class TimerComponent : MonoBehaviour
    {
        /// <summary>
        /// The argument is the number of ticks so far, starting at 1.
        /// </summary>
        public delegate void TimeDelegate(uint count);

        private class Timer
        {
            public uint ID;
            public float Interval;
            public uint Count;
            public uint Ticks;
            public float NextTime;
            public TimeDelegate Callback;
            public bool Stopped;
        }

        private uint mNextID = 1;
        private List<Timer> mTimers = new List<Timer>();

        public uint StartTimer(float interval, uint count, TimeDelegate callback)
        {
            Timer timer = new Timer();
            // Ids start at 1 and count up, so 0 is never handed out.
            timer.ID = mNextID++;
            // A negative interval is treated as 0, which makes the timer tick every frame.
            timer.Interval = Mathf.Max(interval, 0f);
            timer.Count = count;
            timer.NextTime = Time.time + timer.Interval;
            timer.Callback = callback;
            mTimers.Add(timer);
            return timer.ID;
        }

        public void StopTimer(uint id)
        {
            for (int i = 0; i < mTimers.Count; ++i)
            {
                if (mTimers[i].ID == id)
                {
                    // The flag is set before removal because Update may still hold the object in
                    // its snapshot.
                    mTimers[i].Stopped = true;
                    mTimers.RemoveAt(i);
                    return;
                }
            }
        }

        public void StopAllTimers()
        {
            for (int i = 0; i < mTimers.Count; ++i)
            {
                mTimers[i].Stopped = true;
            }
            mTimers.Clear();
        }

        void Update()
        {
            if (mTimers.Count == 0)
            {
                return;
            }
            float now = Time.time;
            // The snapshot lets callbacks start or stop timers safely. A timer started inside a
            // callback waits for the next frame.
            Timer[] timers = mTimers.ToArray();
            for (int i = 0; i < timers.Length; ++i)
            {
                Timer timer = timers[i];
                if (timer.Stopped || timer.NextTime > now)
                {
                    continue;
                }
                timer.Ticks++;
                // The next due time advances from the previous due time, not from now. Example:
                // with interval 0.1, a 0.35 s frame leaves the timer behind, and it then ticks on
                // each following frame until it catches up.
                timer.NextTime += timer.Interval;
                // The timer is stopped before its callback runs. With Count 3, the third tick
                // removes it and the callback receives 3; a StopTimer call for that id inside the
                // callback finds nothing.
                if (timer.Count != 0 && timer.Ticks >= timer.Count)
                {
                    StopTimer(timer.ID);
                }
                if (timer.Callback != null)
                {
                    timer.Callback(timer.Ticks);
                }
            }
        }

        void OnDestroy()
        {
            StopAllTimers();
        }
    }
}
