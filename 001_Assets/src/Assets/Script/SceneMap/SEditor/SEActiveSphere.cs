/*
 * Hands itself to MapManager while enabled and is removed when disabled. CheckIsVisible compares
 * flat circles, with height ignored, and SetCull shows or hides every direct child to match.
 */
using UnityEngine;
using SceneMap;

namespace SceneEditor
{
    /// <summary>
    /// 激活球
    /// </summary>
    public class SEActiveSphere : MonoBehaviour
    {
        public Vector3 Offset;
        public float Radius = 2.0f;

        void OnEnable()
        {
            MapManager.AddSEActiveSphere(this);
        }

        void OnDisable()
        {
            MapManager.RemoveSEActiveSphere(this);
        }

        public bool CheckIsVisible(Vector3 center, float radius)
        {
            Vector3 d = transform.position + Offset - center;
            d.y = 0f;
            float r = Radius + radius;
            // Squared lengths avoid a square root. With Radius 2, radius 3 and centres 5 apart, 25
            // <= 25, so the sphere counts as visible.
            return d.sqrMagnitude <= r * r;
        }

        public void SetCull(bool visible)
        {
            Transform t = transform;
            for (int i = 0; i < t.childCount; ++i)
            {
                GameObject child = t.GetChild(i).gameObject;
                if (child.activeSelf != visible)
                {
                    child.SetActive(visible);
                }
            }
        }
    }
}
