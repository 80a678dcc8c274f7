/*
 * A component wrapper around AssetRefLoaderGeneric<T0>. It forwards loading, despawn and respawn,
 * exposes the held ref and its unloadFlag, and disposes the inner loader when the component is
 * destroyed. The component's own enabled state is mirrored in isLoaderActiveAndEnabled but is
 * never passed to the loader, so a disabled component still receives load results.
 */
using Debugger;
using LuaInterface;
using UnityEngine;

namespace Loaders
{
    [NoToLua]
    public class AssetRefLoaderGenericMono<T0> : MonoBehaviour where T0 : UnityEngine.Object
    {
        protected AssetRefLoaderGeneric<T0> m_assetRefHolder = new AssetRefLoaderGeneric<T0>();

        protected bool isLoaderActiveAndEnabled = false;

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
        public void LoadAsset(string assetbundleName, string assetName, LoadAssetCallback<T0> callback, object[] args = null, bool syncLoad = true, int cacheGroup = 0, AssetBundleBuilder.eABLoadPriority priority = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            // Each call supersedes any pending load; see the session check in
            // AssetRefLoaderGeneric.OnAssetRefLoaded.
            m_assetRefHolder.LoadAsset(assetbundleName, assetName, callback, args, syncLoad, cacheGroup, priority);
        }

        [NoToLua]
        public virtual void OnDespawn() 
        {
            m_assetRefHolder.OnDespawn();
        }

        [NoToLua]
        public void OnRespawn()
        {
            m_assetRefHolder.OnRespawn();
        }
        
        protected virtual void Awake()
        {
            isLoaderActiveAndEnabled = true;
        }
        
        protected virtual void OnDisable()
        {
            isLoaderActiveAndEnabled = false;
        }
        
        protected virtual void OnEnable()
        {
            isLoaderActiveAndEnabled = true;
        }
    
        protected virtual void OnDestroy()
        {
            // Disposing the inner loader releases its current ref. Unlike in AssetRefHolderMono,
            // the field is not nulled afterwards.
            m_assetRefHolder.Dispose();
        }
    }
}
