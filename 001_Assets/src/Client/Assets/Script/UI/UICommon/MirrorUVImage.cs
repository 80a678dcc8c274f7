/*
 * Rebuilds a Simple Image's four-vertex quad into two halves that share a middle edge, so one half
 * shows the whole sprite squeezed to half size and the other shows it mirrored. The horizontal
 * flag splits the quad left and right, otherwise top and bottom; reverse, used only when
 * horizontal is set, puts the flipped copy on the left. Each direction's index list is built once
 * and kept in a field, and every mesh rebuild clears the original vertices and adds six new ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/MirrorUVImage", 16)]
    [RequireComponent(typeof(Image))]
    public class MirrorUVImage : BaseMeshEffect
    {
        public bool horizontal = true;
        public bool reverse = false;
        /// <summary>
        /// Amount taken from, or in the vertical case added to, the seam vertices' UVs, moving the
        /// middle edge's sample slightly off the sprite edge it maps to.
        /// </summary>
        public float uvOffset = 0.001f;

        List<int> htriangles;
        List<int> vtriangles;

        protected MirrorUVImage()
        { }

        public override void ModifyMesh(VertexHelper vh)
        {
            Image img = GetComponent<Image>();
            // Only a Simple image with a sprite and exactly four vertices is changed; sliced,
            // tiled or filled images keep the mesh UGUI built.
            if (img.type != Image.Type.Simple)
            {
                return;
            }

            var b = img.overrideSprite;
            if (b == null)
                return;

            if (vh.currentVertCount != 4)
            {
                return;
            }

            if (horizontal)
            {
                // Vertices 0-3 form the left half and 2,3,4,5 the right half; 2 and 3 are the
                // shared middle edge, so the halves meet without a gap.
                if (htriangles == null)
                {
                    htriangles = new List<int>(12);
                    htriangles.Add(0);    // 0
                    htriangles.Add(1);    // 1
                    htriangles.Add(2);    // 2

                    htriangles.Add(2);    // 2
                    htriangles.Add(3);    // 3
                    htriangles.Add(0);    // 0


                    htriangles.Add(3);    // 3
                    htriangles.Add(2);    // 2
                    htriangles.Add(4);    // 4
                    htriangles.Add(4);    // 4
                    htriangles.Add(5);    // 5
                    htriangles.Add(3);    // 3

                }
                if (!reverse)
                {
                    UIVertex vertex = new UIVertex();
                    vh.PopulateUIVertex(ref vertex, 0);
                    var v0 = vertex;
                    vh.PopulateUIVertex(ref vertex, 1);
                    var v1 = vertex;
                    vh.PopulateUIVertex(ref vertex, 2);
                    var v2 = vertex;
                    vh.PopulateUIVertex(ref vertex, 3);
                    var v3 = vertex;
                    // Half the quad's width: with x from -100 to 100, dis is 100, so vertices 2
                    // and 3 move to x 0 and the whole sprite fills the left half.
                    float dis = (v2.position.x - v0.position.x) * 0.5f;
                    v3.position.x -= dis;
                    v2.position.x -= dis;
                    List<UIVertex> newVertex = new List<UIVertex>(6);
                    newVertex.Add(v0);
                    newVertex.Add(v1);
                    v2.uv0.x -= uvOffset;
                    v3.uv0.x -= uvOffset;
                    newVertex.Add(v2);
                    newVertex.Add(v3);
                    v2.position.x += dis;
                    v3.position.x += dis;
                    // Vertices 2 and 3 return to the right edge but take the left edge's UVs, so
                    // across the right half u runs from the right edge (less uvOffset) back to the
                    // left edge, giving the mirror image.
                    v2.uv0 = v1.uv0;
                    v3.uv0 = v0.uv0;
                    newVertex.Add(v2);
                    newVertex.Add(v3);

                    vh.Clear();
                    vh.AddUIVertexStream(newVertex, htriangles);
                }
                else
                {
                    UIVertex vertex = new UIVertex();
                    vh.PopulateUIVertex(ref vertex, 0);
                    var v0 = vertex;
                    vh.PopulateUIVertex(ref vertex, 1);
                    var v1 = vertex;
                    vh.PopulateUIVertex(ref vertex, 2);
                    var v2 = vertex;
                    vh.PopulateUIVertex(ref vertex, 3);
                    var v3 = vertex;
                    float dis = (v2.position.x - v0.position.x) * 0.5f;
                    v3.position.x -= dis;
                    v2.position.x -= dis;
                    // Swapping left and right UVs flips the left half; the right half then takes
                    // the swapped UVs again, so it shows the sprite the normal way round, meeting
                    // the left half at the left-edge u.
                    var uv = v2.uv0;
                    var uv3 = v3.uv0;
                    v2.uv0 = v1.uv0;
                    v3.uv0 = v0.uv0;
                    v1.uv0 = uv;
                    v0.uv0 = uv3;
                    List<UIVertex> newVertex = new List<UIVertex>(6);
                    newVertex.Add(v0);
                    newVertex.Add(v1);
                    v2.uv0.x -= uvOffset;
                    v3.uv0.x -= uvOffset;
                    newVertex.Add(v2);
                    newVertex.Add(v3);
                    v2.position.x += dis;
                    v3.position.x += dis;
                    v2.uv0 = v1.uv0;
                    v3.uv0 = v0.uv0;
                    newVertex.Add(v2);
                    newVertex.Add(v3);

                    vh.Clear();
                    vh.AddUIVertexStream(newVertex, htriangles);
                }
            }
            else
            {

                // Vertices 0-3 form the top half and 0,3,4,5 the bottom half, with 0 and 3 as the
                // shared middle row.
                if (vtriangles == null)
                {
                    vtriangles = new List<int>(12);
                    vtriangles.Add(0);
                    vtriangles.Add(1);
                    vtriangles.Add(2);

                    vtriangles.Add(2);
                    vtriangles.Add(3);
                    vtriangles.Add(0);


                    vtriangles.Add(4);
                    vtriangles.Add(0);
                    vtriangles.Add(3);
                    vtriangles.Add(3);
                    vtriangles.Add(5);
                    vtriangles.Add(4);
                }

                UIVertex vertex = new UIVertex();
                vh.PopulateUIVertex(ref vertex, 0);
                var v0 = vertex;
                vh.PopulateUIVertex(ref vertex, 1);
                var v1 = vertex;
                vh.PopulateUIVertex(ref vertex, 2);
                var v2 = vertex;
                vh.PopulateUIVertex(ref vertex, 3);
                var v3 = vertex;
                // Half the height: with y from -50 to 50, dis is 50, so vertices 0 and 3 rise to y
                // 0 and the sprite is squeezed into the top half.
                float dis = (v2.position.y - v0.position.y) * 0.5f;
                v0.position.y += dis;
                v3.position.y += dis;
                v0.uv0.y += uvOffset;
                v3.uv0.y += uvOffset;

                List<UIVertex> newVertex = new List<UIVertex>(6);

                newVertex.Add(v0);
                newVertex.Add(v1);
                v2.uv0.x -= uvOffset;
                v3.uv0.x -= uvOffset;
                newVertex.Add(v2);
                newVertex.Add(v3);

                v0.position.y -= dis;
                v3.position.y -= dis;
                // Moved back to the bottom, vertices 0 and 3 take the top row's UVs, so in the
                // bottom half v runs from the bottom edge at the middle row back to the top, a
                // vertical mirror.
                v0.uv0 = v1.uv0;
                v3.uv0 = newVertex[2].uv0;

                newVertex.Add(v0);
                newVertex.Add(v3);

                vh.Clear();
                vh.AddUIVertexStream(newVertex, vtriangles);
            }
        }

    }
}
