/*
 * Base MonoBehaviour for chat handlers that ties the subclass's regEvent and unregEvent to Unity's
 * lifecycle. For an active object Unity calls Awake and then OnEnable, so regEvent runs twice at
 * startup and unregEvent twice on destroy. Subclasses must tolerate repeated calls, for instance
 * through registerEvent.
 */
using ChatCommon;
using referenceNamespace;
using UnityEngine;
using Common;

namespace Framework
{
    public abstract class ChatHandlerBase : MonoBehaviour
    {
        protected bool registerEvent = false;

        protected abstract void regEvent();

        protected abstract void unregEvent();

        public abstract void OnRecvSystemMessage(SystemMessage o, string handlerName = "");
        public abstract void OnRecvChatMessage(ChatStruct o, string handlerName = "");

        public int mCurrentChannel = 1;

        public virtual int CurrentChannel
        {
            get { return mCurrentChannel; }
            set { mCurrentChannel = value; }
        }

        protected virtual void Awake()
        {
            regEvent();
        }

        protected virtual void OnEnable()
        {
            regEvent();
        }

        protected virtual void OnDisable()
        {
            unregEvent();
        }

        protected virtual void OnDestroy()
        {
            unregEvent();
        }
    }
}
