// Stand-in for Unity's coroutines and yield instructions (engine not available here): called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Scheduler.Wait m_Wait;
        internal float m_WaitUntil;
        internal int m_YieldFrame;
        internal int m_YieldSerial;
        internal object m_WaitOn;
        internal List<Coroutine> m_Waiters;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntilTime = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0f)
                    m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime;
                if (!wait)
                    m_WaitUntilTime = -1f;
                return wait;
            }
        }

        public override void Reset()
        {
            m_WaitUntilTime = -1f;
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return m_Predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;
        private float m_Progress;
        private Action<AsyncOperation> m_Completed;

        public AsyncOperation()
        {
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_IsDone ? 1f : m_Progress; }
        }

        /// <summary>
        /// Here priority is only stored and nothing reads it, while Unity uses it to order pending
        /// asynchronous operations.
        /// </summary>
        public int priority { get; set; }

        /// <summary>
        /// Here allowSceneActivation is only stored and nothing reads it. In Unity, setting it to
        /// false holds a scene load at 0.9 progress until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone)
                    value(this);
                else
                    m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        internal void SetProgress(float value)
        {
            m_Progress = value;
        }

        internal void Complete()
        {
            if (m_IsDone)
                return;
            m_IsDone = true;
            m_Progress = 1f;
            Action<AsyncOperation> handler = m_Completed;
            m_Completed = null;
            if (handler != null)
            {
                try
                {
                    handler(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine.StandIn
{
    internal static class Scheduler
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Coroutine,
            Async
        }

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
            public bool Cancelled;
        }

        private static List<Coroutine> s_Running = new List<Coroutine>();
        private static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static int s_Serial;

        internal static void Clear()
        {
            s_Running = new List<Coroutine>();
            s_Invokes = new List<InvokeEntry>();
            s_Serial = 0;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine();
            co.m_Owner = owner;
            co.m_Root = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            co.m_WaitOn = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                    return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                co.m_YieldFrame = Time.frameCount;
                co.m_YieldSerial = s_Serial;
                if (current == null)
                {
                    co.m_Wait = Wait.NextFrame;
                    return;
                }
                WaitForSeconds seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    co.m_Wait = Wait.Seconds;
                    co.m_WaitUntil = Time.time + seconds.m_Seconds;
                    return;
                }
                if (current is WaitForEndOfFrame)
                {
                    co.m_Wait = Wait.EndOfFrame;
                    return;
                }
                if (current is WaitForFixedUpdate)
                {
                    co.m_Wait = Wait.FixedUpdate;
                    return;
                }
                Coroutine other = current as Coroutine;
                if (other != null)
                {
                    if (other.m_Done)
                        continue;
                    if (other.m_Waiters == null)
                        other.m_Waiters = new List<Coroutine>();
                    other.m_Waiters.Add(co);
                    co.m_Wait = Wait.Coroutine;
                    co.m_WaitOn = other;
                    return;
                }
                AsyncOperation op = current as AsyncOperation;
                if (op != null)
                {
                    co.m_Wait = Wait.Async;
                    co.m_WaitOn = op;
                    return;
                }
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    // Unity runs a yielded enumerator as a new coroutine: from now on it comes after those already running.
                    co.m_Stack.Push(nested);
                    s_Running.Remove(co);
                    s_Running.Add(co);
                    continue;
                }
                co.m_Wait = Wait.NextFrame;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            if (co.m_Done)
                return;
            co.m_Done = true;
            s_Running.Remove(co);
            List<Coroutine> waiters = co.m_Waiters;
            co.m_Waiters = null;
            if (waiters == null)
                return;
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.m_Done && waiter.m_Wait == Wait.Coroutine && ReferenceEquals(waiter.m_WaitOn, co))
                    Advance(waiter);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return;
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner) && ReferenceEquals(co.m_Root, routine))
                    Finish(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, owner))
                Finish(routine);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner) && co.m_MethodName == methodName)
                    Finish(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (s_Running.Count == 0)
                return;
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner))
                    Finish(co);
            }
        }

        // Called once per phase; resumes the coroutines whose wait is over.
        internal static void Resume(Wait phase)
        {
            s_Serial++;
            if (s_Running.Count == 0)
                return;
            Coroutine[] running = s_Running.ToArray();
            foreach (Coroutine co in running)
            {
                if (co.m_Done || co.m_YieldSerial >= s_Serial)
                    continue;
                bool ready;
                switch (co.m_Wait)
                {
                    case Wait.NextFrame:
                        ready = phase == Wait.NextFrame && Time.frameCount > co.m_YieldFrame;
                        break;
                    case Wait.Seconds:
                        ready = phase == Wait.NextFrame && Time.frameCount > co.m_YieldFrame && Time.time >= co.m_WaitUntil;
                        break;
                    case Wait.Async:
                        ready = phase == Wait.NextFrame && Time.frameCount > co.m_YieldFrame && ((AsyncOperation)co.m_WaitOn).isDone;
                        break;
                    case Wait.EndOfFrame:
                        ready = phase == Wait.EndOfFrame;
                        break;
                    case Wait.FixedUpdate:
                        ready = phase == Wait.FixedUpdate;
                        break;
                    default:
                        ready = false;
                        break;
                }
                if (ready)
                    Advance(co);
            }
        }

        // ---- Invoke -----------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (owner.m_Destroyed)
                return;
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + Math.Max(0f, time), Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method))
                    e.Cancelled = true;
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method))
                    return true;
            }
            return false;
        }

        internal static void RunInvokes()
        {
            if (s_Invokes.Count == 0)
                return;
            InvokeEntry[] entries = s_Invokes.ToArray();
            foreach (InvokeEntry e in entries)
            {
                if (e.Cancelled || e.Owner.m_Destroyed || Time.time < e.Time)
                    continue;
                if (e.Repeat > 0f)
                    e.Time += e.Repeat;
                else
                    e.Cancelled = true;
                object result;
                if (!Lifecycle.CallNamed(e.Owner, e.Method, null, false, out result))
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    e.Cancelled = true;
                }
            }
            s_Invokes.RemoveAll(x => x.Cancelled || x.Owner.m_Destroyed);
        }
    }
}
