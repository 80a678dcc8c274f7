/*
 * Static helpers for ground height and straight-line walkability. Height comes from the grid map's
 * ground detection. Walkability comes from a NavMesh raycast that treats a blocked ray as passable
 * when the hit edge lies beyond a small threshold, and then pulls the returned point back from
 * that edge.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Common
{
    public class PhysicsUtil
    {
        public const float RayHeight = 200.0f;
        public const float RayDistance = RayHeight * 2;
        public const float sMinDistance2Edge = 0.05f;
        public const float sValidDistance2Edge = 0.02f;
        public const float SampleRange = 0.25f;
        public const float MaxRaycastDistance = RayDistance;

        public static Vector3 GetTerrainPosition(Vector3 pos)
        {
            Vector3 newPos = pos;
            newPos.y = GetTerrainHeight(newPos);
            return newPos;
        }

        public static float GetTerrainHeight(Vector3 pos)
        {
            // pos is a copy, so DetectGround writes into the local y and the caller's vector is
            // untouched; the returned height is whatever y holds afterwards.
            AStarPathFinder.GridMap.Instance.DetectGround(pos.x, pos.z, ref pos.y);
            return pos.y;
        }

        public static bool IsTwoPointConnected(Vector3 srcPos, Vector3 endPos, out Vector3 result, float validDistance2Edge = sValidDistance2Edge, float minObstacleDistance = sMinDistance2Edge)
        {
            NavMeshHit hit;
            bool bRet = StraightLineCast(srcPos, endPos, out hit, validDistance2Edge, minObstacleDistance);

            // result is filled even when the points are not connected.
            result = hit.position;

            return bRet;
        }

        /// <summary>
        /// 射线检测两点之间是否可以直线通过。
        /// 此函数相对与IsTwoPointConnected的好处是，返回的hit包含了更多的信息。
        /// </summary>
        public static bool StraightLineCast(Vector3 srcPos, Vector3 targetPos, out NavMeshHit hit, float validDistance2Edge = sValidDistance2Edge, float minObstacleDistance = sMinDistance2Edge)
        {
            if (NavMesh.Raycast(srcPos, targetPos, out hit, NavMesh.AllAreas))
            {
                //距离边缘距离小于边缘可用距离，认为不连通。
                if (hit.distance <= validDistance2Edge)
                    return false;

                //射线有效，但是距离最大障碍物边缘的距离大于理想距离，根据比例计算理想点。
                if (hit.distance > minObstacleDistance)
                {
                    // The point moves back toward the source by minObstacleDistance along the ray.
                    // With a hit 2 units away and the default 0.05, scale is 0.025 and the point
                    // ends 1.95 units from the source.
                    float scale = minObstacleDistance / hit.distance;
                    hit.position = Vector3.Lerp(hit.position, srcPos, scale);

                    return true;
                }

                return true;
            }
            // 射线检测没有碰触到边缘，如果区域不同，也认为不通过线路
            return hit.mask != 0;
        }

        public static float GetAngle(float angle)
        {
            if (angle < 0)
            {
                // A negative angle is shifted into the positive range, so -30 becomes 330, while
                // values below -360 stay negative.
                return 360.0f + angle;
            }
            return angle;
        }
    }
}
