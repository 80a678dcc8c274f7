/*
 * Loads one asset of type T0 at a time and holds its ref. Each request is tagged with a fresh
 * session number, so only the result of the most recent request is kept and passed to the caller's
 * callback. Despawn releases the ref and sets Sleeping, so results are ignored until OnRespawn or
 * the next LoadAsset clears it.
 */
using Debugger;
using LuaInterface;
using System;
using UnityEngine;

namespace Loaders
{
    public class AssetRefLoaderGeneric<T0> : AssetRefHolder where T0 : UnityEngine.Object
    {
        protected int m_loadSessionID = 0;

        protected LoadAssetCallback<T0> m_callback;

        protected void OnAssetRefLoaded(object[] args, T0 result, IAssetRef newAssetRef)
        {
            if (m_isDestroyed || Sleeping)
                return;

            int sid = (int)args[0];
            if (m_loadSessionID != sid)
                return;

            assetRef = newAssetRef;

            object[] _args = (object[])args[1];
            OnAssetLoaded(_args, result);
        }
        
        public void LoadAsset(string assetbundleName, string assetName, LoadAssetCallback<T0> callback, object[] args = null, bool syncLoad = true, int cacheGroup = 0, AssetBundleBuilder.eABLoadPriority priority = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            Sleeping = false;
            m_callback = callback;
            AssetLoader.LoadAsset<T0>(new object[] { ++m_loadSessionID, args }, assetbundleName, assetName, syncLoad, cacheGroup, OnAssetRefLoaded, null, priority);
        }

        public virtual void OnAssetLoaded(object[] args, T0 prefab)
        {
            var c = m_callback;
            // The callback is cleared before it is invoked, so a callback that starts a new load
            // keeps the callback that load sets.
            m_callback = null;
            c(args, prefab);
        }

        public virtual void OnDespawn()
        {
            Clear();
            Sleeping = true;
        }

        public virtual void Clear()
        {
            m_callback = null;
            assetRef = null;
        }

        public void OnRespawn()
        {
            Sleeping = false;
        }
    }
}
