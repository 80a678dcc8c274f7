/*
 * Pushes one detail level to every LODBase found in the scene, using an override when one is set
 * and a default otherwise.
 */
using UnityEngine;

namespace Rendering
{
    public class RendererLODManager
    {
        /// <summary>
        /// -1 means no override, so GlobalLOD falls back to mDefaultLOD; any negative value behaves
        /// the same.
        /// </summary>
        private int mGlobalLOD = -1;
        private int mDefaultLOD = 0;

        private int GlobalLOD
        {
            get { return mGlobalLOD >= 0 ? mGlobalLOD : mDefaultLOD; }
        }

        public void SetGlobalLOD(int lodLevel)
        {
            mGlobalLOD = lodLevel;
            Apply();
        }

        public void SetGlobalLODDefaultValue(int lodLevel)
        {
            mDefaultLOD = lodLevel;
            if (mGlobalLOD < 0)
            {
                Apply();
            }
        }

        private void Apply()
        {
            foreach (LODBase lod in Object.FindObjectsOfType<LODBase>())
            {
                lod.SetLOD(GlobalLOD);
            }
        }
    }
}
