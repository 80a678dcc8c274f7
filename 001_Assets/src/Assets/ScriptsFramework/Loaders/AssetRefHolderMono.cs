/*
 * A component that wraps an AssetRefHolder. It passes assetRef, unloadFlag and Sleeping through to
 * the holder and disposes the holder on destroy.
 */
using LuaInterface;
using UnityEngine;

namespace Loaders
{
    public class AssetRefHolderMono : MonoBehaviour
    {
        [NoToLua]
        protected AssetRefHolder m_assetRefHolder = new AssetRefHolder();

        [NoToLua]
        public IAssetRef assetRef
        {
            get
            {
                return m_assetRefHolder.assetRef;
            }
            set
            {
                m_assetRefHolder.assetRef = value;
            }
        }

        [NoToLua]
        public bool unloadFlag
        {
            get
            {
                return m_assetRefHolder.unloadFlag;
            }

            set
            {
                m_assetRefHolder.unloadFlag = value;
            }
        }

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

        /// <summary>
        /// An empty virtual hook that a subclass can use to react to being disabled; disabling
        /// alone keeps the held ref.
        /// </summary>
        [NoToLua]
        protected virtual void OnDisable()
        {
        }
        
        [NoToLua]
        protected virtual void OnDestroy()
        {
            m_assetRefHolder.Dispose();
            // Once the holder is nulled, later property access throws. AssetRefSpriteLoaderMono
            // checks the holder for null before using it for this reason.
            m_assetRefHolder = null;
        }
    }

}
