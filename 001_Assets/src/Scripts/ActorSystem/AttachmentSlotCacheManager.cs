/*
 * Keeps a reference-counted cache of prefabs keyed by asset-bundle name, and delays dropping
 * unused prefabs through an eight-entry ring. When Remove brings a slot's count to zero, the slot
 * goes into the ring. The slot is evicted from the pool only when the ring wraps back to its
 * position and the slot is still unused. GetPrefab can revive the slot before that happens.
 */
using System.Collections.Generic;
using Framework;
using UnityEngine;

namespace ActorSystem
{
    public class CacheSlot
    {
        public string mKey;
        public int mUseCount;
        /// <summary>
        /// Set to false once the slot has been evicted, so a slot that sits in the ring twice is
        /// not evicted again.
        /// </summary>
        public bool mHasInpool;
        public GameObject mPrefab;
    }

    public class AttachmentSlotCacheManager : MonoBehaviour
	{
        [AdvancedInspector.Inspect]
        private Dictionary<string, CacheSlot> mSlotPool = new Dictionary<string, CacheSlot>();
        public int mRemoveIndex = 0;
        public const int mMaxRemoveQueueSize = 8;
        public CacheSlot[] mRemoveArray = new CacheSlot[mMaxRemoveQueueSize];
        public static AttachmentSlotCacheManager Instane;

        public void AddPrefab(string abName, GameObject prefab)
        {
            CacheSlot slot;
            // For an existing key, only the count rises and the passed prefab is ignored.
            if (mSlotPool.TryGetValue(abName, out slot))
            {
                slot.mUseCount += 1;
            }
            else
            {
                slot = new CacheSlot();
                slot.mKey = abName;
                slot.mUseCount = 1;
                slot.mHasInpool = true;
                slot.mPrefab = prefab;
                mSlotPool.Add(abName, slot);
            }
        }

        public void Remove(string abName)
        {

            CacheSlot slot;
            if (mSlotPool.TryGetValue(abName, out slot))
            {
                slot.mUseCount -= 1;
                // Each Remove that leaves the count at or below zero pushes the slot again, so it
                // can fill several ring entries.
                if (slot.mUseCount <= 0)
                {
                    PushSlotToRemoveArray(slot);
                }
            }
        }

        public bool GetPrefab(string abName, out GameObject prefab)
        {
            prefab = null;
            CacheSlot slot;
            if (mSlotPool.TryGetValue(abName, out slot))
            {
                prefab = slot.mPrefab;
                // Counts as a use, so every successful GetPrefab needs a matching Remove.
                slot.mUseCount += 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Example: slot A is pushed at index 0 and seven more pushes fill indices 1 to 7. The
        /// ninth push lands on index 0 and evicts A only if its count is still at or below zero and
        /// it is still in the pool.
        /// </summary>
        void PushSlotToRemoveArray(CacheSlot slot)
        {
            CacheSlot preSlot = mRemoveArray[mRemoveIndex];
            if(preSlot != null)
            {
                // The mHasInpool check keeps mSlotPool.Remove from deleting a newer slot added
                // under the same key after this slot was evicted.
                if(preSlot.mUseCount <= 0 && preSlot.mHasInpool)
                {
                    preSlot.mHasInpool = false;
                    mSlotPool.Remove(preSlot.mKey);

                    preSlot.mPrefab = null;
                }
            }

            mRemoveArray[mRemoveIndex] = slot;
            mRemoveIndex++;
            // Wraps the index from 7 back to 0.
            mRemoveIndex = mRemoveIndex % mMaxRemoveQueueSize;
        }

        void Awake()
        {
            // Each Awake overwrites the static reference, so the most recently awakened instance
            // is the one exposed.
            Instane = this;
        }
	}

}
