/*
 * A MonoBehaviour that lets other components use an AssetMultiRefHolder's per-id ref tracking. The
 * [NoToLua] attribute keeps these members off the Lua side. The holder is disposed when the object
 * is destroyed.
 */
using LuaInterface;
using UnityEngine;

namespace Loaders
{
    public class AssetMultiRefHolderMono : MonoBehaviour
    {
        public AssetMultiRefHolder m_assetRefHolder = new AssetMultiRefHolder();

        [NoToLua]
        public bool Sleeping
        {
            get
            {
                return m_assetRefHolder.Sleeping;
            }
            set
            {
                m_assetRefHolder.Sleeping = value;
            }
        }

        
        [NoToLua]
        public void AddAssetRef(int instanceID, IAssetRef assetRef)
        {
            m_assetRefHolder.AddAssetRef(instanceID, assetRef);
        }

        [NoToLua]
        public virtual void UnloadAssetRef()
        {
            m_assetRefHolder.UnloadAssetRef();
        }
        
        [NoToLua]
        public virtual void UnloadAssetRef(int instanceID)
        {
            m_assetRefHolder.UnloadAssetRef(instanceID);
        }

        [NoToLua]
        public void ReplaceAssetRef(int instanceID, IAssetRef assetRef)
        {
            m_assetRefHolder.ReplaceAssetRef(instanceID, assetRef);
        }
        
        protected virtual void OnDestroy()
        {
            m_assetRefHolder.Dispose();
            // Because the holder is nulled after Dispose, any later call through this component
            // throws a NullReferenceException rather than reaching a disposed holder.
            m_assetRefHolder = null;
        }
    }

}
