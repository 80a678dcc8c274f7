/*
 * Gives an object a bounding circle for the visibility grid: Offset and Radius place it relative
 * to the transform, AutoDetectSize derives both from child renderers, and the gizmo shows the
 * result in the editor.
 */
using UnityEngine;
using AdvancedInspector;

namespace SceneEditor
{
    [ExecuteInEditMode]
    public class SEVisibleSphere : MonoBehaviour
    {
        public Vector3 Offset;
        public float Radius = 2.0f;

        public int LODLevel = 0;

        #region SEV
        [Inspect]
        void AutoDetectSize()
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();

            Vector3 offset = Vector3.zero;

            for (int i = 0; i < renderers.Length; ++i)
            {
                offset += renderers[i].transform.position;

                Collider collider = renderers[i].GetComponent<Collider>();
                // Bounds default to a 4 unit cube when there is no collider and no mesh to
                // measure; a mesh without a collider gets a temporary MeshCollider that is read
                // for its bounds and destroyed at once.
                Bounds b = new Bounds(Vector3.zero, new Vector3(4, 4, 4));
                if (collider == null)
                {
                    if (renderers[i] is SkinnedMeshRenderer || renderers[i].GetComponent<MeshFilter>())
                    {
                        MeshCollider mc = renderers[i].gameObject.AddComponent<MeshCollider>();
                        b = mc.bounds;
                        DestroyImmediate(mc, true);
                    }    
                }
                else
                {
                    b = collider.bounds;
                }

                // The candidate radius is half the larger of the x and y extents, and Radius only
                // grows; bounds of 6 by 2 raise a Radius of 2 to 3.
                float newradius = Mathf.Max(b.size.x, b.size.y) * 0.5f;
                if (Radius < newradius)
                    Radius = newradius;
            }

            // Offset points from the transform to the average position of the renderers.
            Vector3 cp = offset / renderers.Length;
            Offset = cp - transform.position;
        }


        void OnDrawGizmos()
        {
            if (Radius > 0)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawWireSphere(transform.position + Offset, Radius);
            }
        }

        #endregion
    }
}
