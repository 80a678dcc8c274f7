/*
 * Builds an editor-time grid of Column by Row square cells and records, for each cell, the names
 * of the SEVisibleSphere objects whose circle touches it, then draws the result as gizmos. Fetch,
 * run from the inspector, rebuilds RectList from scratch and fills each cell's Childrens.
 * OnDrawGizmos reads RectList and looks the stored names up again to draw lines from cell centres
 * to those objects.
 */
using UnityEngine;
using AdvancedInspector;
using System.Collections.Generic;
using EasyCollider2D;

namespace SceneEditor
{
    [ExecuteInEditMode]
    public class SEVisibleGrid : MonoBehaviour 
    {
        public Dictionary<int, List<int>> Grids = new Dictionary<int, List<int>>();
        public int Row = 4;
        public int Column = 4;
        public int CellSize = 1;

        public List<SEVisibleRect> RectList = new List<SEVisibleRect>();

        void Awake() 
	    {

        }

        #region SEV
        [Inspect]
        void Fetch()
        {
            RectList.Clear();
            float buff = CellSize*0.5f;
            for (int x_c = 0; x_c < Column; ++x_c)
            {
                for (int y_r = 0; y_r < Row; ++y_r)
                {
                    SEVisibleRect svr = new SEVisibleRect();
                    // Each cell is set up from the point half a cell in from its corner, so
                    // CellSize 1 gives x 2.5, z 1.5 for column 2, row 1, whose index with four
                    // columns is 1 * 4 + 2 = 6.
                    svr.Setup(new Vector3(x_c * CellSize + buff, buff, y_r * CellSize + buff), Vector2.zero, CellSize,
                        CellSize, 0);
                    svr.index = y_r*Column + x_c;
                    RectList.Add(svr);
                }
            }
                

            SEVisibleSphere[] list = UnityEngine.Object.FindObjectsOfType<SEVisibleSphere>();
            foreach (SEVisibleSphere sev in list)
            {
                for(int i = 0; i < RectList.Count; ++i)
                {
                    SEVisibleRect svr = RectList[i];
                    float radius = 0f;
                    // Every sphere is tested against every cell, so one sphere can be listed in
                    // several cells.
                    if (svr.IntersectCircle(sev.transform.position + sev.Offset, sev.Radius, ref radius))
                    {
                        svr.Childrens.Add(sev.name);
                    }
                }
            }
        }

        void OnDrawGizmos()
        {
            for (int i = 0; i < RectList.Count; ++i)
            {
                SEVisibleRect svr = RectList[i];
                Vector2 center = svr.Center;

                for (int j = 0; j < svr.Childrens.Count; ++j)
                {
                    // Only names are stored, so GameObject.Find resolves them on each draw; it
                    // finds active objects only, so a renamed or inactive sphere gets no line.
                    GameObject obj = GameObject.Find(svr.Childrens[j]);
                    if (obj != null)
                    {
                        Gizmos.color = Color.red;
                        Gizmos.DrawLine(new Vector3(center.x, 0, center.y), obj.transform.position);
                    }
                }

                Gizmos.color = Color.cyan;
                // Center's x and y are drawn on the world x and z axes at height 0.
                Gizmos.DrawWireCube(new Vector3(center.x, 0, center.y), new Vector3(CellSize, CellSize, CellSize));
            }
        }


        public class SEVisibleRect : Rectangle
        {
            public int index;
            public List<string> Childrens = new List<string>();
        }

        #endregion
    }
}
