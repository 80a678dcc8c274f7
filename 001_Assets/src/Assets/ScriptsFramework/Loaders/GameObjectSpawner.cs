/*
 * Spawns pooled game objects through AssetPoolLoader, using the pool named in m_poolname, and
 * hands each spawned GameObject to the caller's callback. An optional handler is told true when
 * the pool loader signals a download is needed and false once the object arrives.
 */
using PoolSystem;
using UnityEngine;
using LuaInterface;

namespace Loaders
{
    public class GameObjectSpawner
    {
        public delegate void OnNeedDownloadDelegate(bool flag);

        protected LoadAssetCallback<GameObject> m_callback;
        protected OnNeedDownloadDelegate m_needDownloadCallback;

        public string m_poolname = string.Empty;

        public void SetCallback(LoadAssetCallback<GameObject> callback)
        {
            m_callback = callback;
        }

        public void SetNeedDownloadCallback(OnNeedDownloadDelegate handler)
        {
            m_needDownloadCallback = handler;
        }

        public void Destroy()
        {
            m_callback = null;
            m_needDownloadCallback = null;
        }

        public void SpawnGameObject(string assetbundleName, string assetName, object[] args = null, bool syncLoad = true, int cacheGroup = 0, AssetBundleBuilder.eABLoadPriority priority = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            AssetPoolLoader.SpawnGameObject(args, m_poolname, assetbundleName, assetName, syncLoad, OnSpawnAssetFinish, OnNeedDownloadCallback, priority);
        }

        void OnSpawnAssetFinish(object[] args, PooledAsset asset)
        {
            // With no callback, for example after Destroy, the spawned asset is despawned so it is
            // not left out of the pool.
            if (m_callback == null)
            {
                asset.Despawn();
                return;
            }

            if (m_needDownloadCallback != null)
            {
                m_needDownloadCallback(false);
            }

            m_callback(args, asset.gameObject);
        }

        void OnNeedDownloadCallback()
        {
            // Both handlers are required, so nothing is signalled after Destroy.
            if (m_callback == null || m_needDownloadCallback == null)
            {
                return;
            }

            m_needDownloadCallback(true);
        }

    }
}
