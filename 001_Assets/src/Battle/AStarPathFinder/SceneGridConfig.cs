/*
 * Caches each scene's raw grid file by scene name and answers walkability queries on it. GetGrid
 * loads the bytes on the first request. CanMove parses them into a node list and a cell map on its
 * first call for that scene, then maps a world position to a cell index. Clear drops every cached
 * grid, so later calls load from disk again.
 */
using System.Collections.Generic;
using UnityEngine;
using ConfigData;

namespace AStarPathFinder
{
    public class SceneGridConfig
    {
        class SceneGrid
        {
            public byte[] data;
            public ASNodeInfoList nodes;
            /// <summary>
            /// Keyed by z * numCol + x; stays null until CanMove first parses the data.
            /// </summary>
            public Dictionary<int, ASNodeInfo> cells;
        }

        readonly Dictionary<string, SceneGrid> mGrids = new Dictionary<string, SceneGrid>();

        public static string GetGridFileName(string sceneName)
        {
            return string.Format("scenemap/{0}/grid.bytes", sceneName);
        }

        public byte[] GetGridData(string sceneName)
        {
            SceneGrid grid = GetGrid(sceneName);
            return grid != null ? grid.data : null;
        }

        // Whether the point lies on a cell of the scene's grid that the client can walk on (the height is not considered).
        public bool CanMove(string sceneName, Vector3 pos)
        {
            SceneGrid grid = GetGrid(sceneName);
            if (grid == null)
            {
                return false;
            }
            if (grid.cells == null)
            {
                RawFile file = new RawFile();
                file.ReadFromBytes(grid.data);
                grid.nodes = new ASNodeInfoList();
                grid.nodes.Read(file);
                grid.cells = new Dictionary<int, ASNodeInfo>(grid.nodes.nodeArray.Count);
                for (int i = 0; i < grid.nodes.nodeArray.Count; ++i)
                {
                    ASNodeInfo info = grid.nodes.nodeArray[i];
                    // Row-major key: with numCol 100, the cell at x 3, z 2 gets key 203. A later
                    // node with the same x and z overwrites an earlier one.
                    grid.cells[info.z * grid.nodes.numCol + info.x] = info;
                }
            }
            // A unit length of zero or less in the file falls back to GridMap.GRIDUNIT.
            float unit = grid.nodes.unitLength > 0f ? grid.nodes.unitLength : GridMap.GRIDUNIT;
            // FloorToInt keeps negative coordinates negative: x -0.5 with unit 1 gives -1 rather
            // than 0, so the bounds check below rejects it.
            int x = Mathf.FloorToInt(pos.x / unit);
            int z = Mathf.FloorToInt(pos.z / unit);
            if (x < 0 || z < 0 || x >= grid.nodes.numCol || z >= grid.nodes.numRow)
            {
                return false;
            }
            ASNodeInfo cell;
            // Cells missing from the node list count as not walkable.
            if (!grid.cells.TryGetValue(z * grid.nodes.numCol + x, out cell))
            {
                return false;
            }
            return (cell.prop & (int)ASNodeInfo.TileProp.ClientCannotMove) == 0;
        }

        public void Clear()
        {
            mGrids.Clear();
        }

        SceneGrid GetGrid(string sceneName)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                return null;
            }
            SceneGrid grid;
            if (!mGrids.TryGetValue(sceneName, out grid))
            {
                // A failed read is not cached, so the next call tries to load again.
                byte[] data = DataLoader.ReadData(RawDataConfig.s_RootPath, GetGridFileName(sceneName));
                if (data == null)
                {
                    Debug.LogErrorFormat("SceneGridConfig: no grid for scene {0}", sceneName);
                    return null;
                }
                grid = new SceneGrid();
                grid.data = data;
                mGrids[sceneName] = grid;
            }
            return grid;
        }
    }
}
