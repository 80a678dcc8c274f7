/*
 * A MonoBehaviour that owns a RefHolderPtr to itself. The pointer is created in Awake or on the
 * first ThisWeakPtr read, whichever comes first, and is cleaned on KillSelf and on OnDestroy.
 */
using UnityEngine;

namespace GameEffects
{
    public class RefHolder : MonoBehaviour
    {
        protected RefHolderPtr _mWeakPtr;

        public RefHolderPtr ThisWeakPtr
        {
            get
            {
                if (_mWeakPtr == null)
                {
                    _mWeakPtr = new RefHolderPtr(this);
                }
                return _mWeakPtr;
            }
        }

        protected virtual void Awake()
        {
            if (_mWeakPtr == null)
            {
                _mWeakPtr = new RefHolderPtr(this);
            }
        }

        public virtual void KillSelf()
        {
            if (_mWeakPtr != null)
            {
                _mWeakPtr.Clean();
            }
            // Clean runs first because Unity defers Destroy to the end of the frame.
            Destroy(gameObject);
        }

        protected virtual void OnDestroy()
        {
            if (_mWeakPtr != null)
            {
                _mWeakPtr.Clean();
            }
        }
    }
}
