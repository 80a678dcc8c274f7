/*
 * A MonoBehaviour that runs callbacks after a delay in scaled game time. AddDelayCallback stores
 * the due time. Each frame, Update_Impl moves every due entry into a second list and then invokes
 * them in order, logging any exception so the rest still run. A subclass that overrides Update has
 * to call Update_Impl itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class Scheduler : MonoBehaviour
    {
        private struct DelayedCall
        {
            public float Time;
            public Action Callback;
        }

        private List<DelayedCall> mDelayedCalls = new List<DelayedCall>();
        private List<DelayedCall> mDueCalls = new List<DelayedCall>();

        public void AddDelayCallback(float delay, Action callback)
        {
            if (callback == null)
            {
                return;
            }
            // Due time is Time.time plus delay: a 2-second delay at time 10 fires on the first
            // frame at or after 12. A zero or negative delay fires on the next Update.
            mDelayedCalls.Add(new DelayedCall { Time = UnityEngine.Time.time + delay, Callback = callback });
        }

        public void CleanupScheduler()
        {
            // Calls already picked for the current frame still run even if a callback clears the
            // list.
            mDelayedCalls.Clear();
        }

        protected virtual void Update()
        {
            Update_Impl();
        }

        protected void Update_Impl()
        {
            if (mDelayedCalls.Count == 0)
            {
                return;
            }
            float now = UnityEngine.Time.time;
            mDueCalls.Clear();
            // The index only advances when nothing was removed, because RemoveAt shifts the later
            // entries down.
            for (int i = 0; i < mDelayedCalls.Count; )
            {
                if (mDelayedCalls[i].Time <= now)
                {
                    mDueCalls.Add(mDelayedCalls[i]);
                    mDelayedCalls.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
            // Invoking only after the scan means a callback that schedules another call cannot
            // change the list being walked. A zero-delay call added here runs on the next frame.
            for (int i = 0; i < mDueCalls.Count; ++i)
            {
                try
                {
                    mDueCalls[i].Callback();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            mDueCalls.Clear();
        }
    }
}
