/*
 * Holds a set of asset refs keyed by an int instance id. Each ref is retained when added and
 * released when it is removed, replaced, despawned, unloaded in bulk or disposed. Dispose and the
 * finalizer both end in DODispose, whose release pass runs only once. Sleeping is a plain flag
 * that OnDespawn sets. The single-ref assetRef property is not supported and throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Loaders
{
    public class AssetMultiRefHolder : IAssetRefHolder, IDisposable
    {
        protected Dictionary<int, IAssetRef> m_IAssetRefLookup = new Dictionary<int, IAssetRef>();
        protected bool m_isDestroyed = false;

        public bool Sleeping { get; set; }

        public IAssetRef assetRef { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        public void AddAssetRef(int instanceID, IAssetRef assetRef)
        {
            assetRef.Retain();
            // Add throws if the id is already present; use ReplaceAssetRef to swap a held ref.
            m_IAssetRefLookup.Add(instanceID, assetRef);
        }

        public virtual void UnloadAssetRef()
        {
            foreach (var kv in m_IAssetRefLookup)
            {
                kv.Value.Release();
            }
            m_IAssetRefLookup.Clear();
        }
        public virtual void UnloadAssetRef(int instanceID)
        {
            IAssetRef assetRef = null;
            if (m_IAssetRefLookup.TryGetValue(instanceID, out assetRef))
            {
                assetRef.Release();
                m_IAssetRefLookup.Remove(instanceID);
            }
        }

        public void ReplaceAssetRef(int instanceID, IAssetRef assetRef)
        {
            // The new ref is retained before the old one is unloaded, so passing in the ref
            // already held under this id does not release it before it is retained again.
            assetRef.Retain();
            UnloadAssetRef(instanceID);
            m_IAssetRefLookup.Add(instanceID, assetRef);
        }

        public virtual void OnDespawn()
        {
            Sleeping = true;
            foreach (var kv in m_IAssetRefLookup)
            {
                kv.Value.Release();
            }
            m_IAssetRefLookup.Clear();
        }

        public void UnloadAll()
        {
            foreach (var kv in m_IAssetRefLookup)
            {
                // Unlike the other release passes, this one clears each ref's unloadFlag before
                // releasing it.
                kv.Value.unloadFlag = false;
                kv.Value.Release();
            }
            m_IAssetRefLookup.Clear();
        }

        protected virtual void DODispose()
        {
            if (m_isDestroyed)
                return;
            
            m_isDestroyed = true;

            foreach (var kv in m_IAssetRefLookup)
            {
                kv.Value.Release();
            }
            m_IAssetRefLookup.Clear();
        }
        
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing)
        {
            DODispose();
        }
        
        ~AssetMultiRefHolder()
        {
            Dispose(false);
        }
    }

}
