/*
 * Forwards the component's OnEnable and OnDisable callbacks to two serializable UnityEvents, so
 * listeners set in the inspector or in code run on each enable and disable.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Common
{
    public class MonoEnableTracker : MonoBehaviour
    {
        [Serializable]
        public class OnEnableHandler : UnityEvent { };

        public OnEnableHandler m_onEnableEvent = new OnEnableHandler();
        public OnEnableHandler m_onDisableEvent = new OnEnableHandler();

        protected void OnEnable()
        {
            m_onEnableEvent.Invoke();
        }

        protected void OnDisable()
        {
            m_onDisableEvent.Invoke();
        }
    }

}
