/*
 * A maskable UI graphic that builds an empty mesh, so it draws nothing but still fills its rect.
 */
using UnityEngine.UI;
using UnityEngine;
namespace VELNOZO
{
    public class VELNOZORect : MaskableGraphic
    {
        protected VELNOZORect()
        {
            useLegacyMeshGeneration = false;
           
        }
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            // Leaves zero vertices, so nothing is rendered.
            toFill.Clear();
        }

    }
}
