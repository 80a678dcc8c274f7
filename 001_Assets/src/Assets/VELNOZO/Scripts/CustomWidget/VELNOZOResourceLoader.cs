/*
 * Base component that gives subclasses a sprite loader, created on first use and disposed in
 * OnDestroy, plus a flag for whether the component is enabled.
 */
using UnityEngine;

namespace VELNOZO
{
    public class VELNOZOResourceLoader : MonoBehaviour
    {
        protected Loaders.AssetMultiSpriteRefLoader m_spriteLoader;
        /// <summary>
        /// Created on first access, so OnDestroy only disposes a loader that was actually used.
        /// </summary>
        public Loaders.AssetMultiSpriteRefLoader spriteLoader
        {
            get
            {
                if (m_spriteLoader == null)
                {
                    m_spriteLoader = new Loaders.AssetMultiSpriteRefLoader();
                }
                return m_spriteLoader;
            }

        }
    
        /// <summary>
        /// True after Awake and OnEnable, false after OnDisable. Subclasses that override these
        /// hooks must call base to keep it correct.
        /// </summary>
        protected bool isLoaderActiveAndEnabled;

        protected virtual void Awake()
        {
            isLoaderActiveAndEnabled = true;
        }

        protected virtual void OnDisable()
        {
            isLoaderActiveAndEnabled = false;
  
        }

        protected virtual  void OnEnable()
        {
            isLoaderActiveAndEnabled = true;
        }

        protected virtual void OnDestroy()
        {
            if (m_spriteLoader != null)
            {
               
                m_spriteLoader.Dispose();
            }
        }
    }
}
