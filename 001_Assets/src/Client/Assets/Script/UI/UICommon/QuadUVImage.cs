/*
 * Rebuilds a Simple Image's quad into a 3x3 grid of nine vertices and four quadrants: the top-left
 * shows the whole sprite, the top-right mirrors it left to right, the bottom-left mirrors it top
 * to bottom and the bottom-right mirrors it both ways. It acts only when generated is set, after
 * the same Simple, sprite and four-vertex checks as MirrorUVImage, and caches its 24 indices in a
 * field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{

    [AddComponentMenu("UI/Effects/QuadUVImage", 16)]
    [RequireComponent(typeof(Image))]
    public class QuadUVImage : BaseMeshEffect
    {
        public bool generated = true;
        public float uvOffsetX = 0.002f;
        public float uvOffsetY = 0.002f;
        protected QuadUVImage()
        { }

        List<int> triangles;

        /// <summary>
        ///                     v1
        /// 
        ///     t0              t1
        ///             0
        /// 
        ///     t2(t4)          t3((0))
        ///             3
        ///     v3              v2
        /// </summary>
        /// <param name="vh"></param>
        public override void ModifyMesh(VertexHelper vh)
        {
            var img = GetComponent<Image>();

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

            if (generated)
            {
                // Quadrants: 0-3 top-left, 3,2,4,5 top-right, 6,0,3,7 bottom-left, 7,3,5,8
                // bottom-right; vertex 3 is the centre shared by all four.
                if (triangles == null)
                {
                    triangles = new List<int>(24);
                    triangles.Add(0);    // 0
                    triangles.Add(1);    // 1
                    triangles.Add(2);    // 2

                    triangles.Add(2);    // 2
                    triangles.Add(3);    // 3
                    triangles.Add(0);    // 0


                    triangles.Add(3);    // 3
                    triangles.Add(2);    // 2
                    triangles.Add(4);    // 4
                    triangles.Add(4);    // 4
                    triangles.Add(5);    // 5
                    triangles.Add(3);    // 3

                    triangles.Add(6);
                    triangles.Add(0);
                    triangles.Add(3);
                    triangles.Add(3);
                    triangles.Add(7);
                    triangles.Add(6);

                    triangles.Add(7);
                    triangles.Add(3);
                    triangles.Add(5);
                    triangles.Add(5);
                    triangles.Add(8);
                    triangles.Add(7);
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

                // The original bottom-right position is kept because v3 moves several times and
                // vertex 7 later needs this bottom y.
                var pos0 = v3.position;
                var bridge0 = v2.uv0;

                // For a rect from (-100,-50) to (100,50), dis is 100 and disY is 50, so the centre
                // saved in pos is (0,0).
                float dis = (v2.position.x - v0.position.x) * 0.5f;
                v3.position.x -= dis;
                v2.position.x -= dis;

                float disY = (v2.position.y - v0.position.y) * 0.5f;
                v0.position.y += disY;
                v3.position.y += disY;

                var pos = v3.position;

                List<UIVertex> newVertex = new List<UIVertex>(9);
             
                // The inner edges' UVs shift slightly: v on the middle row and u on the middle
                // column move off the sprite edge they map to.
                v0.uv0.y += uvOffsetY;
                v2.uv0.x -= uvOffsetX;
                v3.uv0.x -= uvOffsetX;
                v3.uv0.y += uvOffsetY;
             
                newVertex.Add(v0);
                newVertex.Add(v1);
                newVertex.Add(v2);
                newVertex.Add(v3);

                v2.position.x += dis;
                v3.position.x += dis;

                // Vertices 4 and 5 sit on the right edge with the left edge's UVs, mirroring the
                // top-right quadrant.
                v2.uv0 = v1.uv0;
                v3.uv0 = v0.uv0;
                newVertex.Add(v2);
                newVertex.Add(v3);

                // Vertices 6 and 7 drop to the bottom row with top-row UVs, mirroring the
                // bottom-left quadrant.
                v0.position.y = pos.y - disY;
                v3.position = new Vector3(pos.x, pos0.y);

                v0.uv0 = v1.uv0;
                v3.uv0 = newVertex[2].uv0;

                newVertex.Add(v0);
                newVertex.Add(v3);

                // Vertex 8, the bottom-right corner, takes the top-left UV, so the bottom-right
                // quadrant is flipped both ways.
                v3.uv0 = newVertex[1].uv0;
                v3.position.x += dis;
                newVertex.Add(v3);


                vh.Clear();
                vh.AddUIVertexStream(newVertex, triangles);
            }
        }
    }
}
