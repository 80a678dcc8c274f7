/*
 * Dispatches events by int type to registered handlers, either at once through Execute or later
 * through a queue drained in OnUpdate. A lazily made singleton backs the static helpers, which
 * cast GlobalEventType to its int value. The queue is locked on every access so other threads can
 * enqueue, while handlers always run outside the lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityCommon;

namespace GameCore
{
    public class MsgDispatcher : ILoopAble
    {
        /// <summary>
        /// Handlers receive the args array that was passed to SendMessage or queued with the event.
        /// </summary>
        public delegate void EventHandler(params object[] args);

        struct DelayEvent
        {
            public int type;
            public object[] args;
        }

        static MsgDispatcher s_Instance;

        public static MsgDispatcher Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new MsgDispatcher();
                }
                return s_Instance;
            }
        }

        /// <summary>
        /// Lists are kept even after they are emptied; Execute returns early on an empty one.
        /// </summary>
        Dictionary<int, List<EventHandler>> m_Handlers = new Dictionary<int, List<EventHandler>>();
        Queue<DelayEvent> m_DelayEvents = new Queue<DelayEvent>();
        readonly object m_DelayLock = new object();

        #region static interface
        public static void SendMessage(GlobalEventType type, params object[] args)
        {
            Instance.Execute((int)type, args);
        }

        public static void SendMessage(int type, params object[] args)
        {
            Instance.Execute(type, args);
        }

        public static void SendMessageDelay(GlobalEventType type, params object[] args)
        {
            Instance.AddDelayEventQueue((int)type, args);
        }

        public static void AddEventListener(GlobalEventType type, EventHandler handler)
        {
            Instance.AddEvent((int)type, handler);
        }

        public static void RemoveEventListener(GlobalEventType type, EventHandler handler)
        {
            Instance.RemoveEvent((int)type, handler);
        }
        #endregion

        public void AddEvent(int type, EventHandler handler)
        {
            if (handler == null)
            {
                return;
            }
            List<EventHandler> list;
            if (!m_Handlers.TryGetValue(type, out list))
            {
                list = new List<EventHandler>();
                m_Handlers.Add(type, list);
            }
            // Delegates to the same method on the same target compare equal, so adding one twice
            // keeps a single entry.
            if (!list.Contains(handler))
            {
                list.Add(handler);
            }
        }

        public void RemoveEvent(int type, EventHandler handler)
        {
            if (handler == null)
            {
                return;
            }
            List<EventHandler> list;
            if (m_Handlers.TryGetValue(type, out list))
            {
                list.Remove(handler);
            }
        }

        // Calls every handler of the type now; handlers may add or remove handlers while it runs.
        public void Execute(int type, object[] args)
        {
            List<EventHandler> list;
            if (!m_Handlers.TryGetValue(type, out list) || list.Count == 0)
            {
                return;
            }
            // A handler removed during the call still runs this time, and one added waits for the
            // next Execute.
            EventHandler[] handlers = list.ToArray();
            for (int i = 0; i < handlers.Length; i++)
            {
                try
                {
                    handlers[i](args);
                }
                catch (Exception e)
                {
                    // A throwing handler is logged and the remaining handlers still run.
                    Debug.LogException(e);
                }
            }
        }

        public void AddDelayEventQueue(int type, object[] args)
        {
            DelayEvent evt;
            evt.type = type;
            evt.args = args;
            lock (m_DelayLock)
            {
                m_DelayEvents.Enqueue(evt);
            }
        }

        public void OnStart()
        {
        }

        // Delivers the events queued before this update; those queued meanwhile wait for the next one.
        public void OnUpdate()
        {
            int count;
            lock (m_DelayLock)
            {
                // Example: with three events queued, if the first handler queues a fourth, three
                // run now and the fourth runs on the next update.
                count = m_DelayEvents.Count;
            }
            for (int i = 0; i < count; i++)
            {
                DelayEvent evt;
                lock (m_DelayLock)
                {
                    if (m_DelayEvents.Count == 0)
                    {
                        // Stops early if the queue was cleared meanwhile, for instance by
                        // OnDestroy called from a handler.
                        break;
                    }
                    evt = m_DelayEvents.Dequeue();
                }
                // Runs outside the lock so a slow handler never blocks threads that are
                // enqueueing.
                Execute(evt.type, evt.args);
            }
        }

        public void OnLateUpdate()
        {
        }

        public void OnFixedUpdate()
        {
        }

        public void OnDestroy()
        {
            // The singleton field still holds this instance, so Instance keeps returning it, now
            // with no handlers.
            m_Handlers.Clear();
            lock (m_DelayLock)
            {
                m_DelayEvents.Clear();
            }
        }
    }
}
