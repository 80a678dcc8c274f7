/*
 * Holds one asset reference for a runtime-loaded object. Each assignment retains the new reference
 * and releases the old one, and Dispose or destruction lets it go.
 */
using Loaders;
using UnityEngine;

namespace SceneEditor
{
    public class SERuntimeLoadObject : MonoBehaviour, IAssetRefHolder
    {
        IAssetRef m_AssetRef;

        public IAssetRef assetRef
        {
            get { return m_AssetRef; }
            set
            {
                // Retaining before releasing means that assigning the same reference again is
                // never released before it is retained.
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
