using UnityEngine;

namespace TriggerSystem
{
    public class LocalTrigger : MonoBehaviour
    {
        public float TriggerRadius = 1.0f;

        protected int mEnterCount;

        protected virtual void Awake()
        {
            GridEventSystem.AddTrigger(this);
        }

        protected virtual void OnDestroy()
        {
            GridEventSystem.RemoveTrigger(this);
        }

        // A contact comes within TriggerRadius.
        public virtual void OnEnter(ITriggerContact obj)
        {
            ++mEnterCount;
        }

        // Every frame, for each contact inside.
        public virtual void OnTouchingSelf(ITriggerContact obj)
        {
        }

        // A contact goes out of TriggerRadius.
        public virtual void OnExit(ITriggerContact obj)
        {
            if (mEnterCount > 0)
            {
                --mEnterCount;
            }
        }

        // The last contact inside has gone out.
        public virtual void OnLeave(ITriggerContact obj)
        {
        }
    }
}
