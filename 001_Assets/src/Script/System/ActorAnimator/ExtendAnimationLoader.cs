/*
 * Describes one group of extra animation clips inside an asset bundle and loads it at most once.
 * When the asynchronous load completes, the stored callback runs first and only then is the state
 * marked loaded, so isLoaded is still false inside the callback. OnDestroy disposes the underlying
 * loader.
 */
using System;
using Loaders;
using UnityEngine;

namespace ActorAnimator
{
    [Serializable]
    public class ExtendAnimationLoader
    {
        public int groupID = -1;
        public string assetbundleName;
        public string assetName;

        protected AssetRefLoaderGeneric<AnimatorOverrideController> m_loader = new AssetRefLoaderGeneric<AnimatorOverrideController>();
        //0=ready, 1=loading, 2=loaded
        protected byte m_loadState = 0; 
        protected LoadAssetCallback<AnimatorOverrideController> m_loadCallback;

        public void Load(LoadAssetCallback<AnimatorOverrideController> callback)
        {
            // Only the first call starts a load. Calls made while loading or after loading are
            // ignored, and their callbacks are never invoked.
            if (m_loadState != 0)
            {
                return;
            }
            m_loadState = 1;
            m_loadCallback = callback;
            m_loader.LoadAsset(assetbundleName, assetName, OnAssetLoaded, null, true, 0, AssetBundleBuilder.eABLoadPriority.eImportant);
        }

        public void OnAssetLoaded(object[] args, AnimatorOverrideController prefab)
        {
            m_loadCallback(args, prefab);
            m_loadState = 2;
        }

        public void OnDestroy()
        {
            m_loader.Dispose();
        }

        public bool isLoaded { get { return m_loadState == 2; } }
    }
}
