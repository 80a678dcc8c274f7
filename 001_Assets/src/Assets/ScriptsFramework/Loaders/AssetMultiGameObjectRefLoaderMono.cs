/*
 * A component wrapper that forwards loading, unloading, despawn and respawn of several game-object
 * assets to an owned AssetMultiGameObjectRefLoader, and disposes that loader when the component is
 * destroyed.
 */
using UnityEngine;

namespace Loaders
{
    public class AssetMultiGameObjectRefLoaderMono : MonoBehaviour
    {
        protected AssetMultiGameObjectRefLoader m_assetRefHolder = new AssetMultiGameObjectRefLoader();

        /// <summary>
        /// Set true in Awake and OnEnable and false in OnDisable, so derived classes can tell
        /// whether the component is enabled.
        /// </summary>
        protected bool isLoaderActiveAndEnabled = false;
        
        /// <summary>
        /// Virtual so a subclass can intercept loads; every argument passes unchanged to the
        /// wrapped loader.
        /// </summary>
        public virtual void LoadGameObject(string assetbundleName, string assetName, int id, LoadAssetMultiCallback<GameObject> callback, bool syncLoad = true, int cache = 0, AssetBundleBuilder.eABLoadPriority priority = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            m_assetRefHolder.LoadGameObject(assetbundleName, assetName, id, callback, syncLoad, cache, priority);
        }

        public void UnLoad(int index)
        {
            m_assetRefHolder.Unload(index);
        }

        public void OnDespawn()
        {
            m_assetRefHolder.OnDespawn();
        }
        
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
            m_assetRefHolder.Dispose();
        }
    }

}
