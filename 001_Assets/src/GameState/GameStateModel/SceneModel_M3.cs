/*
 * Holds area data for the current scene: two config tables loaded at construction and a grid that
 * maps cells to region ids. The grid is built either from saved region data or from a width, a
 * height and a list of trigger rectangles, each filled into the grid under its own id.
 * GetRegionIdx reads the grid, and DrawAreaRegion paints coloured gizmo cubes over walkable cells
 * using each region's area config.
 */
using System.Collections.Generic;
using ConfigData;
using Framework;
using SceneEditor;
using SceneMap;
using tsf4g_tdr_csharp;
using UnityCommon;
using UnityEngine;

namespace GameState
{
    /// <summary>
    /// A list of trigger rectangles that InitAreaRegion fills into the grid.
    /// </summary>
    public class AttributeArea : List<SETriggerRectData>
    {
        
    }
    
    public class SceneModel_M3 : Singleton<SceneModel_M3>
    {
        public RawDataIntDictionary<sceneareaconfig> sceneAreaConfig;
        public RawDataIntDictionary<areaattributeconfig> areaAttributeConfig;
        
        private AreaRegion _areaRegion;
                
        public SceneModel_M3()
        {
            sceneAreaConfig = sceneareaconfig.CreateRawDataIntDictionary();
            areaAttributeConfig = areaattributeconfig.CreateRawDataIntDictionary();
        }
        
        public void InitAreaRegion(SEAreaRegionData data)
        {
            _areaRegion = new AreaRegion(data);
        }
        
        public void InitAreaRegion(int w, int h, AttributeArea aa)
        {
            _areaRegion = new AreaRegion(w, h);
            var sceneModel = Singleton<SceneModel>.Instance();
            var sceneConfigData = sceneModel.GetCurrentSceneConfig();
            // The empty grid stays assigned even on this early return, so IsAreaRegionInited is
            // true although no rectangle has been filled.
            if (sceneConfigData == null || sceneConfigData.area == null)
                return;
            for (int i = 0; i < aa.Count; i++)
            {
                SETriggerRectData data = aa[i];           
                // The corners are built in the order top-left, top-right, bottom-right,
                // bottom-left; for example, left=2, top=5, right=6, bottom=1 gives (2,5), (6,5),
                // (6,1), (2,1).
                Vector2[] p = new Vector2[4]
                {
                    new Vector2(),
                    new Vector2(),
                    new Vector2(),
                    new Vector2(),
                };
                p[0].x = data.left;
                p[0].y = data.top;
                p[1].y = data.top;
                p[1].x = data.right;
                p[2].x = data.right;
                p[2].y = data.bottom;
                p[3].x = data.left;
                p[3].y = data.bottom;
                _areaRegion.Fill(p, data.id);
            }
        }
        
        /// <summary>
        /// Returns -1 until one of the InitAreaRegion overloads has run.
        /// </summary>
        public int GetRegionIdx(int x, int y)
        {
            if (_areaRegion == null)
                return -1;
            return _areaRegion.GetRegionIdx(x, y);
        }   
        
        public bool IsAreaRegionInited
        {
            get
            {
                return _areaRegion != null;
            }
        }
        
        public void DrawAreaRegion()
        {
            // Reads the walkability grid and its size from the path-finding grid map; nothing is
            // drawn if the A* instance or its nodes are missing.
            AStarPathFinder.AStar mAStar = AStarPathFinder.GridMap.Instance._aStar;
            var mGridMapWidth = AStarPathFinder.GridMap.Instance.GridMapWidth;
            var mGridMapHeight = AStarPathFinder.GridMap.Instance.GridMapHeight;
            
            if (mAStar != null && mAStar._nodes != null)
            {
                // Holds the last detected ground height, which is reused for cells where
                // DetectGround fails; it starts at 0 and carries over down each column and into
                // the next one.
                float prevY = 0;
                for (int x = 0; x < mGridMapWidth; x++)
                {
                    for (int y = 0; y < mGridMapHeight; y++)
                    {
                        if (mAStar.canMove(x, y))
                        {
                            // Cell centre in world units: x=3 gives 3.5 times GRIDUNIT.
                            float startX = (x + 0.5f) * AStarPathFinder.GridMap.GRIDUNIT;
                            float startY = (y + 0.5f) * AStarPathFinder.GridMap.GRIDUNIT;

                            float yy = 0.0f;
                            if (AStarPathFinder.GridMap.Instance.DetectGround(startX, startY, ref yy))
                            {
                                prevY = yy;
                            }
                            else
                            {
                                yy = prevY;
                            }

                            int regionId = _areaRegion.GetRegionIdx(x, y);
                            // Region ids of zero or below are left undrawn.
                            if (regionId <= 0)
                                continue;
                        
                            SceneModel sceneModel = Singleton<SceneModel>.Instance();
                            sceneareaconfig config = sceneAreaConfig.Get(regionId);
                            // Only regions whose config lists attributes are drawn; color holds
                            // red, green, blue and alpha in that order.
                            if (config != null && config.attributes.Count > 0)
                            {
                                float r = config.color[0];
                                float g = config.color[1];
                                float b = config.color[2];
                                float alpha = config.color[3];

                                Gizmos.color = new Color(r, g, b, alpha);
                                // Draws a thin tile one cell wide at the ground height; the grid's
                                // y index maps to world z.
                                Gizmos.DrawCube(new Vector3(startX, yy, startY), new Vector3(AStarPathFinder.GridMap.GRIDUNIT, 0.01f, AStarPathFinder.GridMap.GRIDUNIT));
                            }
                        }
                    }
                }
            }
        }
    }
}
