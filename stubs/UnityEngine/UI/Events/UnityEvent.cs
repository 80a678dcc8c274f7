// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction) (engine not available here): called members only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only listeners added through AddListener are kept. Unity also runs the persistent
        /// listeners set in the Inspector.
        /// </summary>
        private readonly List<Delegate> m_Calls = new List<Delegate>();
        private Delegate[] m_ExecutingCalls;

        internal void AddCall(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            m_Calls.Add(call);
            m_ExecutingCalls = null;
        }

        internal void RemoveCall(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            if (m_Calls.RemoveAll(c => c.Equals(call)) > 0)
            {
                m_ExecutingCalls = null;
            }
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
            m_ExecutingCalls = null;
        }

        // Listeners added or removed while the event runs take effect at the next Invoke, as in Unity.
        internal Delegate[] PrepareInvoke()
        {
            if (m_ExecutingCalls == null)
            {
                m_ExecutingCalls = m_Calls.ToArray();
            }
            return m_ExecutingCalls;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            Delegate[] calls = PrepareInvoke();
            for (int i = 0; i < calls.Length; i++)
            {
                ((UnityAction)calls[i])();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            Delegate[] calls = PrepareInvoke();
            for (int i = 0; i < calls.Length; i++)
            {
                ((UnityAction<T0>)calls[i])(arg0);
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            Delegate[] calls = PrepareInvoke();
            for (int i = 0; i < calls.Length; i++)
            {
                ((UnityAction<T0, T1>)calls[i])(arg0, arg1);
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            Delegate[] calls = PrepareInvoke();
            for (int i = 0; i < calls.Length; i++)
            {
                ((UnityAction<T0, T1, T2>)calls[i])(arg0, arg1, arg2);
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2, T3> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            Delegate[] calls = PrepareInvoke();
            for (int i = 0; i < calls.Length; i++)
            {
                ((UnityAction<T0, T1, T2, T3>)calls[i])(arg0, arg1, arg2, arg3);
            }
        }
    }
}
