/*
 * After each frame's updates, moves the object vertically onto the ground height that GridMap
 * gives for its x and z.
 */
using UnityEngine;
using AStarPathFinder;

namespace SceneMap
{
    /// <summary>
    /// 角色地面高度检测
    /// </summary>
    public class GroundDetection : MonoBehaviour
    {
        void LateUpdate()
        {
            GridMap grid = GridMap.Instance;
            Vector3 pos = transform.position;
            grid.DetectGround(pos.x, pos.z, ref pos.y);
			transform.position = pos;
        }
    }
}
