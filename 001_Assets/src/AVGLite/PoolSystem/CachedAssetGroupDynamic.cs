/*
 * Holds CachedAsset entries in a list ordered by last lookup, each retained once by the group, and
 * trims them over time. GetCachedAsset moves a hit to the end of the list, so the front holds the
 * least recently fetched entries. CachingAsset reuses an entry by name, or creates, retains and
 * appends a new one. On each tick Update releases the first entry whose reference count is 1,
 * which the code treats as held by this group alone, and Clear does the same for all such entries
 * at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PoolSystem
{
    public class CachedAssetGroupDynamic : MonoBehaviour
    {
        private float m_TickPassed = 0.0f;
        /// <summary>
        /// The default tick is 0.1 seconds, and the release scan runs at most once per tick.
        /// </summary>
        public float m_TickTime = 1.0f / 10;
        public eCachedAssetGroupDynamicID m_CacheID = eCachedAssetGroupDynamicID.eCommon;

        protected List<CachedAsset> m_CachedAsset = new List<CachedAsset>();
        public List<CachedAsset> cachedAsset
        {
            get { return m_CachedAsset; }
        }

        protected void Awake()
        {
            // The common group never runs Update, so its entries are released only through Clear
            // or RemoveAssetAt.
            if (m_CacheID == eCachedAssetGroupDynamicID.eCommon)
                this.enabled = false;
        }

        private bool m_skipThisUpdateFrame = false;
        protected void Update()
        {
            // 使用两个update(每个update固定0.1s，加起来是0.2s)，来规避资源dic中相同的key先增加后移除，导致不经过release而被clear的问题.
            // 下面CachingAsset增加的资源，要到下一帧才可以挨个遍历.
            if (m_skipThisUpdateFrame)
            {
                m_skipThisUpdateFrame = false;
                return;
            }

            m_TickPassed += Time.deltaTime;
            if (m_TickPassed < m_TickTime)
                return;

            // The accumulated time is reset to zero rather than reduced by the tick, so time past
            // the threshold is dropped.
            m_TickPassed = 0f;

            for (int i = 0; i < m_CachedAsset.Count; i++)
            {
                CachedAsset ca = m_CachedAsset[i];
                if (ca.ReferencedCount == 1)
                {
                    ca.Release();
                    m_CachedAsset.RemoveAt(i);
                    // Only one entry is released per tick, so with a 0.1 s tick ten idle entries
                    // take about a second to drain.
                    break;
                }
            }
        }

        public CachedAsset GetCachedAsset(String name)
        {
            for (int i = 0; i < m_CachedAsset.Count; i++)
            {
                CachedAsset ca = m_CachedAsset[i];
                if (ca.name == name)
                {
                    m_CachedAsset.RemoveAt(i);
                    m_CachedAsset.Add(ca);
                    return ca;
                }
            }
            return null;
        }

        public CachedAsset CachingAsset(String name, UnityEngine.Object[] o, AssetBundleBuilder.AssetBundleRef abRef)
        {
            CachedAsset ca = GetCachedAsset(name);
            if (ca == null)
            {
                ca = new CachedAsset(name, o, abRef);
                AddAsset(ca);
                return ca;
            }
            return ca;
        }

        public CachedAsset CachingAsset(String name, AssetBundleBuilder.AssetBundleRef abRef)
        {
            CachedAsset ca = GetCachedAsset(name);
            if (ca == null)
            {
                ca = new CachedAsset(name, abRef);
                AddAsset(ca);
                return ca;
            }
            return ca;
        }

        public void Clear(bool clearAll = false)
        {
            // The loop walks backwards so that RemoveAt does not shift entries that are still to
            // be visited.
            for (int i = m_CachedAsset.Count - 1; i >= 0; i--)
            {
                CachedAsset ca = m_CachedAsset[i];
                // With clearAll, entries are released even when other holders still reference
                // them.
                if (ca.ReferencedCount == 1 || clearAll)
                {
                    ca.Release();
                    m_CachedAsset.RemoveAt(i);
                }
            }
        }

        #region
        public int AssetCount
        {
            get { return m_CachedAsset.Count; }
        }

        public void AddAsset(CachedAsset asset)
        {
            asset.Retain();
            m_CachedAsset.Add(asset);
            // This sets the flag that makes the next Update return early.
            m_skipThisUpdateFrame = true;
        }

        public CachedAsset GetAsset(int index)
        {
            return m_CachedAsset[index];
        }

        public void RemoveAssetAt(int index)
        {
            CachedAsset ca = m_CachedAsset[index];
            m_CachedAsset.RemoveAt(index);
            ca.Release();
        }

        #endregion

    }

}
