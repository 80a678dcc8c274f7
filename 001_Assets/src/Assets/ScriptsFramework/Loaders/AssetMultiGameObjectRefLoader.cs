/*
 * Loads GameObjects by id through AssetLoader and tags each request with a session number. Only
 * the newest request for an id reaches its callback, and older results are dropped. A result whose
 * id was unloaded while loading is released through UnloadAssetRef. Results that arrive while the
 * holder is destroyed or sleeping are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Loaders
{
    public class AssetMultiGameObjectRefLoader : AssetMultiRefHolder
    {
        protected Dictionary<int,int> m_loadingEntry = new Dictionary<int,int>();  
        private int m_loadSessionID = 0;
        protected LoadAssetMultiCallback<GameObject> m_callback;
        private Dictionary<int, LoadAssetMultiCallback<GameObject>> m_callbacks = new Dictionary<int, LoadAssetMultiCallback<GameObject>>();
        public void LoadGameObject(string assetbundleName, string assetName, int id, LoadAssetMultiCallback<GameObject> callback, bool syncLoad = true, int cache = 0, AssetBundleBuilder.eABLoadPriority priority = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            // The counter is shared by all ids. Loading id 5 twice gives sessions 1 and 2, so a
            // late result tagged session 1 is ignored at the id_s check.
            int ssid = ++m_loadSessionID;
            m_loadingEntry[id] = ssid;
            m_callback = callback;
            m_callbacks[id] = callback;

            AssetLoader.LoadAssetAsGameObject(new object[] { ssid, id }, assetbundleName, assetName, syncLoad, cache, OnAssetRefLoaded, null, priority);
        }

        protected void OnAssetRefLoaded(object[] args, GameObject result, IAssetRef newAssetRef)
        {
            if (m_isDestroyed || Sleeping)
                return;

            // m_callback becomes null once no per-id callbacks are pending, and any later result
            // is then dropped here.
            if (m_callback == null)
                return;
            
            int sessionID = (int)args[0];
            int id = (int)args[1];

            int id_s = 0;
            bool unloadFlag = false;
            if (m_loadingEntry.TryGetValue(id, out id_s))
            {
                if (id_s != sessionID)
                    return;
            }
            else
            {
                // A missing entry means Unload ran after the request, so the asset ref is released
                // and no callback fires.
                unloadFlag = true;
            }
            
            if (unloadFlag)
            {
                UnloadAssetRef(id);
                return;
            }
            
            ReplaceAssetRef(id, newAssetRef);

            OnGameObjectLoaded(id, result);
        }
        
        protected virtual void OnGameObjectLoaded(int key, GameObject prefab)
        {
            // Uses the callback stored for this id, or else the one from the most recent
            // LoadGameObject call.
            LoadAssetMultiCallback<GameObject> c;
            if (!m_callbacks.TryGetValue(key, out c))
                c = m_callback;
            m_callbacks.Remove(key);
            if (m_callbacks.Count == 0)
                m_callback = null;
            c(key, prefab);
        }

        public void Unload(int id)
        {
            m_loadingEntry.Remove(id);
            m_callbacks.Remove(id);
            UnloadAssetRef(id);
        }

        public override void OnDespawn()
        {
            // While Sleeping is set, OnAssetRefLoaded ignores results until OnRespawn clears it.
            Sleeping = true;
            base.OnDespawn();
        }

        public void OnRespawn()
        {
            Sleeping = false;
        }

    }

}
