/*
 * Switches a set of child objects so that at most one detail level is active at a time, skipping
 * null entries.
 */
using UnityEngine;

namespace Rendering
{
    public class LODBase : MonoBehaviour
    {
        public GameObject[] levels = new GameObject[0];

        public int currentLOD { get; private set; }

        public virtual void SetLOD(int lod)
        {
            if (levels == null || levels.Length == 0)
            {
                currentLOD = lod;
                return;
            }
            // Out-of-range levels clamp into the array: with three levels, -2 selects 0 and 5
            // selects 2.
            currentLOD = Mathf.Clamp(lod < 0 ? 0 : lod, 0, levels.Length - 1);
            for (int i = 0; i < levels.Length; ++i)
            {
                if (levels[i] != null)
                {
                    levels[i].SetActive(i == currentLOD);
                }
            }
        }
    }
}
