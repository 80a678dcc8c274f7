// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here): called members only.
using System;
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_EnableCalled;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_StartQueued;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null.");
                return null;
            }
            return Scheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Lifecycle.CallForEnumerator(this, methodName, value);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Scheduler.Stop(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Scheduler.Stop(this, routine);
        }

        public void StopCoroutine(string methodName)
        {
            Scheduler.Stop(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Scheduler.StopAll(this);
        }

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scheduler.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Scheduler.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return Scheduler.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Scheduler.IsInvoking(this, methodName);
        }
    }
}
