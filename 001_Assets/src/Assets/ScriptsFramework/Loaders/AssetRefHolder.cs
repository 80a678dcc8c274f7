/*
 * Holds one asset ref at a time. Assigning a ref retains it and releases the previous one, and
 * Unload or disposal releases the current ref. Dispose and the finalizer both reach DODispose,
 * which nulls the field so a second pass releases nothing.
 */
using System;

namespace Loaders
{
    public class AssetRefHolder : IAssetRefHolder, IDisposable
    {
        protected IAssetRef m_IAssetRef;
        protected bool m_isDestroyed = false;

        public bool Sleeping { get; set; }

        public IAssetRef assetRef
        {
            get
            {
                return m_IAssetRef;
            }
            set
            {
                if (value == null)
                {
                    if (m_IAssetRef != null)
                    {
                        m_IAssetRef.Release();
                        m_IAssetRef = null;
                    }
                }
                else
                {
                    // The new ref is retained before the old one is released, so assigning the ref
                    // already held keeps it alive: Retain followed by Release leaves it as it was.
                    value.Retain();

                    if (m_IAssetRef != null)
                    {
                        m_IAssetRef.Release();
                    }
                    m_IAssetRef = value;
                }
            }
        }

        public bool unloadFlag
        {
            get
            {
                if (m_IAssetRef != null)
                    return m_IAssetRef.unloadFlag;
                // An empty holder reports true, and setting the flag on an empty holder does
                // nothing.
                return true;
            }

            set
            {
                if (m_IAssetRef != null)
                {
                    m_IAssetRef.unloadFlag = value;
                }
            }
        }

        public void Unload()
        {
            if (m_IAssetRef == null)
                return;
            // Unload clears the ref's unloadFlag before releasing it, whereas DODispose releases
            // it with the flag left as it is.
            m_IAssetRef.unloadFlag = false;
            m_IAssetRef.Release();
            m_IAssetRef = null;
        }

        protected virtual void DODispose()
        {
            m_isDestroyed = true;
            if (m_IAssetRef == null)
                return;
            m_IAssetRef.Release();
            m_IAssetRef = null;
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
        
        ~AssetRefHolder()
        {
            Dispose(false);
        }
    }
}
