/*
 * Scene singleton that fronts the dynamic cache group and adds a static tier on top of it. Names
 * registered with MarkStatic are pinned: the first time such an entry is cached or fetched, it is
 * flagged static, retained once more and kept in m_staticAssetRef. That holds its count above 1,
 * so the group's idle release skips it. Clear(true) drops that extra reference for every pinned
 * entry before clearing the group. Awake must run before any static member is used, since they all
 * go through Instance.
 */
using AdvancedInspector;
using AssetBundleBuilder;
using GameLogic;
using Loaders;
using LuaInterface;
using RenderSettingsModule;
using UnityEngine;
using System;
using System.Collections.Generic;


namespace PoolSystem
{
    public class AssetCacheManager : MonoBehaviour
    {
        [NoToLua]
        [Inspect]
        [Descriptor(Name = "[静态]资源缓存管理器")]
        public CachedAssetGroupDynamic m_CachedAssetGroupDynamic;
        [HideInInspector]
        public static AssetCacheManager Instance;

        [HideInInspector]
        public int LoadHit_Scene_Threshold = 1;
        [HideInInspector]
        public float LoadHit_Scene_WaitTime = 0.033333335f;
        [HideInInspector]
        public int LoadHit_Loading_Threshold = 8;
        [HideInInspector]
        public float LoadHit_Loading_WaitTime = 0.033333335f;
        [HideInInspector]
        public float LoadHit_Loading_Timeout = 3f;

        [HideInInspector]
        public int DownloadHit_Scene_Threshold = 2;
        [HideInInspector]
        public float DownloadHit_Scene_WaitTime = 0.033333335f;
        [HideInInspector]
        public int DownloadHit_Loading_Threshold = 2;
        [HideInInspector]
        public float DownloadHit_Loading_WaitTime = 0.5f;
        [HideInInspector]
        public float DownloadHit_Loading_Timeout = 30f;

        private void Awake()
        {
            Instance = this;
        }

        [NoToLua]
        public static CachedAsset CachingAsset(string assetBundleName, AssetBundleRef abRef)
        {
            CachedAssetGroupDynamic cagDynamic = Instance.m_CachedAssetGroupDynamic;
            CachedAsset ca = cagDynamic.CachingAsset(assetBundleName, abRef);
            // The isStatic check keeps an entry from being retained and listed twice when it is
            // looked up again.
            if (ca != null && !ca.isStatic)
            {
                if (IsStatic(assetBundleName))
                {
                    ca.isStatic = true;
                    ca.Retain();
                    Instance.m_staticAssetRef.Add(ca);
                }
            }
            return ca;
        }

        [NoToLua]
        public static CachedAsset GetCachedAsset(string assetBundleName)
        {
            CachedAssetGroupDynamic cagDynamic = Instance.m_CachedAssetGroupDynamic;
            CachedAsset ca = cagDynamic.GetCachedAsset(assetBundleName);
            if (ca != null && !ca.isStatic)
            {
                if (IsStatic(assetBundleName))
                {
                    ca.isStatic = true;
                    ca.Retain();
                    Instance.m_staticAssetRef.Add(ca);
                }
            }
            return ca;
        }

        public static bool IsStatic(string name)
        {
            // Only names added through MarkStatic match, and the lookup uses the set's default
            // exact, case-sensitive comparison.
            return Instance.staticCachedAssetNames.Contains(name);
        }

        public static void Clear(bool withStatic, bool clearAll = false)
        {
            if (withStatic)
            {
                // 清理静态资源
                List<CachedAsset> refs = Instance.m_staticAssetRef;
                for (int i = refs.Count - 1; i >= 0; i--)
                {
                    CachedAsset sa = refs[i];
                    // Clearing the flag lets a later lookup pin the entry again, because its name
                    // stays registered in staticCachedAssetNames.
                    sa.isStatic = false;
                    sa.Release();
                    refs.RemoveAt(i);
                }
            }

            // Entries unpinned above can now fall to a count of 1, so this same group clear may
            // release them.
            Instance.m_CachedAssetGroupDynamic.Clear(clearAll);
        }

        public static void SetCachedAssetGroup(int index, float time, int count)
        {

        }

        #region Static Asset
        [NoToLua]
        [Inspect]
        [Descriptor(Name = "[静态]资源缓存管理器")]
        public List<CachedAsset> m_staticAssetRef = new List<CachedAsset>();
        [NoToLua]
        public HashSet<string> staticCachedAssetNames = new HashSet<string>();

        [NoToLua]
        public static void RemoveAsset(string name)
        {
        }

        [NoToLua]
        public static void MarkStatic(string name, bool flag)
        {
            HashSet<string> ca2 = Instance.staticCachedAssetNames;
            // Unmarking removes the name and releases the first pinned entry with that name.
            // Marking only records the name, and the entry is pinned on its next CachingAsset or
            // GetCachedAsset call.
            if (!flag)
            {
                ca2.Remove(name);
                List<CachedAsset> sr2 = Instance.m_staticAssetRef;
                for (int i = 0, l = sr2.Count; i < l; ++i)
                {
                    CachedAsset sa = sr2[i];
                    if (sa.name == name)
                    {
                        sa.isStatic = false;
                        sa.Release();
                        sr2.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                ca2.Add(name);
            }
        }
        #endregion
    }
}
