using Loaders;
using UnityEngine;

namespace SceneEditor
{
    // Put by the map loader on each scene object it makes from a loaded asset: keeps the asset
    // referenced while the object lives and lets it go when the object is destroyed.
    public class SERuntimeLoadObject : MonoBehaviour, IAssetRefHolder
    {
        IAssetRef m_AssetRef;

        public IAssetRef assetRef
        {
            get { return m_AssetRef; }
            set
            {
                if (value != null)
                {
                    value.Retain();
                }
                if (m_AssetRef != null)
                {
                    m_AssetRef.Release();
                }
                m_AssetRef = value;
            }
        }

        public void Dispose()
        {
            assetRef = null;
        }

        void OnDestroy()
        {
            Dispose();
        }
    }
}
