/*
 * Static helpers that expose walkability, pathing and scene queries by wrapping the Unity NavMesh,
 * the GridMap and the map and scene managers. NavMesh queries sample or snap points, often after
 * lifting an x,z pair through GetTerrainPosition, while GridMap calls work on grid cells and area
 * IDs. HasPath fills one shared NavMeshPath that GetPathWithLength then reads, so those two calls
 * must stay back to back. Other methods forward to MapManager, SceneLoader or model singletons.
 */
using AStarPathFinder;
using Common;
using UnityEngine;
using UnityEngine.AI;
using SceneMap;

namespace Helpers
{
    public static class MapHelper
    {
        /// <summary>
        /// Reused by every HasPath query so no path object is allocated per call; its contents hold
        /// only until the next HasPath.
        /// </summary>
        private static NavMeshPath sNavMeshPathForTest = new NavMeshPath();

        public static bool GridPathOnDirection(Vector3 pos, Vector3 forward, float length, out Vector3 result)
        {
            // dstPos lies length units along forward, which is a distance only when forward is
            // normalized, as PushOrPullPosition passes it.
            Vector3 dstPos = pos + forward * length;
            return PhysicsUtil.IsTwoPointConnected(pos, dstPos, out result, 0.02f, 0.05f);
        }


        //检查采样点(与3D视野相关，就算在NavMesh地面上，也可能看不见，越趋近NavMeshPath，检测半径应该越小)
        public static bool CanMove(Vector3 vec3,float maxDistance = 0.25f)
        {
            NavMeshHit hit = new NavMeshHit();        
            // True if any NavMesh point of any area lies within maxDistance of vec3.
            return NavMesh.SamplePosition(vec3, out hit, maxDistance, NavMesh.AllAreas);
        }
        ///检查点是否在Mesh上，不考虑高低
        public static bool CanMove(string sceneName, Vector3 vec3)
        {
            return UnityCommon.Singleton<SceneGridConfig>.Instance().CanMove(sceneName, vec3);
        }

        public static void ClearSceneGridData()
        {
            UnityCommon.Singleton<SceneGridConfig>.Instance().Clear();
        }
        //重载方案,让lua做3D视野检查，cs不考虑了
        //检查采样点
        public static bool CanMove(float x,float z,float maxDistance = 0.25f)
        {
            NavMeshHit hit = new NavMeshHit();
            Vector3 vec3 = new Vector3(x,0,z);
            // The point starts at y 0 and passes through GetTerrainPosition before sampling, so
            // only x and z come from the caller.
            vec3 = PhysicsUtil.GetTerrainPosition(vec3);
            return NavMesh.SamplePosition(vec3, out hit, maxDistance, NavMesh.AllAreas);
        }

        public static bool CanMoveByGridMap(float x,float z)
        {
            float height;
            // Casting truncates toward zero: 3.7 becomes cell 3 and -0.5 becomes cell 0. The
            // height is discarded; only the lookup result is returned.
            return GridMap.Instance.GetNodeHeight((int)x,(int)z,out height);
        }

        /// <summary>
        /// 获得格子的所属AREA
        /// </summary>
        public static int GetAreaId(Vector3 vec3)
        {
            return GridMap.Instance.GetAstarGridArea(vec3);
        }
        /// <summary>
        /// 获得格子的所属AREA
        /// </summary>
        public static int GetAreaIDWithIndex(int x,int z)
        {
            return GridMap.Instance.GetAStarGridArea(x,z);
        }

        public static Vector2 GetIndexPosByPos(Vector3 pos)
        {
            int x, z;
            GridMap.Instance.transVector3ToIndex(pos,out x,out z);
            // Cell indices come back as float components, x in x and z in y.
            return new Vector2(x, z);
        }

        /// <summary>
        /// 抽样点是否在MESH上,自定义抽样半径，本函数修改后参数向量被改变
        /// </summary>
        public static bool SampleCanMove(ref Vector3 vec3,float maxDistance = 1.0f)
        {

            NavMeshHit hit = new NavMeshHit();
            // On success vec3 is moved to the nearest NavMesh point; on failure it is left
            // unchanged.
            bool r = NavMesh.SamplePosition(vec3, out hit, maxDistance, NavMesh.AllAreas);
            if (r)
            {
                vec3 = hit.position;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按照伸缩方向计算路点目标位置
        /// </summary>
        public static bool PushOrPullPosition(Vector3 src,Vector3 dst,float length,bool away, out Vector3 result)
        {
            Vector3 forward = Vector3.zero;
            if (away)
            {
                // away reverses the direction, pushing from dst past src instead of pulling toward
                // dst.
                forward = src - dst;
            }
            else
            {
                forward = dst - src;
            }
            // Flattening keeps the move horizontal. E.g. src (0,0,0), dst (3,9,4), away false:
            // forward (3,0,4) normalizes to (0.6,0,0.8), and length 5 targets (3,0,4). If src and
            // dst share x and z, the normalized vector is zero and the target is src.
            forward.y = 0;
            return GridPathOnDirection(src, forward.normalized, length, out result);
        }

        /// <summary>
        /// 检查是否有路径
        /// </summary>
        public static bool HasPath(Vector3 startPosition,Vector3 endPosition)
        {
            var r = UnityEngine.AI.NavMesh.CalculatePath(startPosition,endPosition,UnityEngine.AI.NavMesh.AllAreas, sNavMeshPathForTest);
            bool hasPath;
            var status = sNavMeshPathForTest.status;
            // A partial path, one that stops short of the end, counts as no path; only a complete
            // path passes.
            if ( status == NavMeshPathStatus.PathInvalid || status == NavMeshPathStatus.PathPartial)
            {
                hasPath = false;
            }
            else
            {
                hasPath = true;
            }
            return r && hasPath;
        }
        /// <summary>
        /// 检查是否有路径
        /// </summary>
        public static bool HasPath2D(float sx,float sz,float tx,float tz)
        {
            // Both points start at y 0 and pass through GetTerrainPosition, so only x and z come
            // from the caller.
            Vector3 startPosition = new Vector3(sx,0,sz);
            Vector3 endPosition = new Vector3(tx,0,tz);
            startPosition = PhysicsUtil.GetTerrainPosition(startPosition);
            endPosition = PhysicsUtil.GetTerrainPosition(endPosition);
            return HasPath(startPosition,endPosition);
        }

        /// <summary>
        /// lua端的寻路实现函数
        /// </summary>
        public static float GetPathWithLength(Vector3 startPosition, Vector3 endPosition)
        {
            //检查路径可行，必须所有转折点都在NavMesh上，检查角色当前位置和终点位置在NavMesh上
            startPosition = PhysicsUtil.GetTerrainPosition(startPosition);
            endPosition = PhysicsUtil.GetTerrainPosition(endPosition);

             // Must run right before corners are read, since it fills the shared path.
             bool r = HasPath(startPosition,endPosition);
             if (r)
             {
                 Vector3[] corners = sNavMeshPathForTest.corners;
                 float distance = 0;
                 float lastX = startPosition.x;
                 float lastZ = startPosition.z;
                 // Sums horizontal segment lengths from startPosition through every corner,
                 // ignoring height. E.g. start (0,0) with corners (0,0), (3,4), (3,10) gives 0 + 5
                 // + 6 = 11.
                 for (int i = 0; i < corners.Length; i++)
                 {
                     Vector3 corner = corners[i];
                     float xDis = corner.x - lastX;
                     float zDis = corner.z - lastZ;
                     distance += Mathf.Sqrt(xDis * xDis + zDis * zDis);
                     lastX = corner.x;
                     lastZ = corner.z;
                 }

                 return distance;
             }

            // -1 signals that no complete path exists.
            return -1;
        }

        public static bool CheckSameArea(Vector3 startPosition,Vector3 endPosition)
        {
            GridMap mesh = GridMap.Instance;
            return mesh.CheckSameArea(startPosition,endPosition);
        }
        /// <summary>
        /// 寻路找寻
        /// </summary>
        public static bool FindPath(Vector3 src, Vector3 target, AStarPathFinder.NavMeshPathEx path )
        {
            bool result = UnityEngine.AI.NavMesh.CalculatePath(src, target, UnityEngine.AI.NavMesh.AllAreas, path.Path);
            // The result is the one returned by CalculatePath, taken before ResetPath runs.
            path.ResetPath();
            return result;
        }

        public static void LoadScenceAndAddtion( string assetBundleName, string scenename,bool active )
        {
            // Loads the scene additively alongside the current one instead of replacing it.
            UnityCommon.SharedSingletonBehaviour<SceneLoader>.Instance.LoadScene(assetBundleName,scenename,active, UnityEngine.SceneManagement.LoadSceneMode.Additive, "e");
        }
        public static void UnLoadScene( string sceneName)
        {
            UnityCommon.SharedSingletonBehaviour<SceneLoader>.Instance.UnLoadScene(sceneName);
        }
        public static void UsingHeightMap(bool flag)
        {
            GridMap.Instance.UsingHeightMap = flag;
        }
        ///设置场景激活状态
        public static void SetRealWorldActive(bool flag)
        {
            // Sets the same height-map flag as UsingHeightMap, then wakes or sleeps the scene to
            // match.
            GridMap.Instance.UsingHeightMap = flag;
            if( flag )
            {
                MapManager.Instance.SetSceneAwake(true);
            }
            else
            {
                MapManager.Instance.SetSceneSleep(true);
            }
        }

        ///隐藏和显示摄像机
        public static void EnableMapCamera(bool value)
        {
            MapManager.Instance.EnableMapCamera(value);
        }

        public static void ActiveEventTrigger(int id)
        {
            MapManager.Instance.ActiveEventTrigger(id);
        }
        public static void DisactiveEventTrigger(int id)
        {
            MapManager.Instance.DisactiveEventTrigger(id);
        }
        public static void InitTeleports(int sceneid)
        {
            MapManager.Instance.InitTeleports(sceneid);
        }
        public static int[] FindTeleport(int currentSceneID, int targetSceneID, int targetX,int targetY)
        {
            var result = UnityCommon.Singleton<TeleportModel>.Instance().FindTeleport(currentSceneID,targetSceneID,targetX,targetY);
            return result;
        }

        public static float DifferHeight(float x0,float y0, float x1,float y1, float height)
        {
            float result0 = 0;
            float result1 = 0;
            // Both heights start at 0 and are filled by reference from DetectGround.
            GridMap.Instance.DetectGround(x0,y0,ref result0);
            GridMap.Instance.DetectGround(x1,y1,ref result1);

            // Positive when the ground heights differ by more than height. E.g. grounds 5 and 2
            // with height 1 give 2; with height 4 they give -1.
            return Mathf.Abs(result0 - result1) - height;
        }

        public static void ShowSelectiveObstacle(int type, int value)
        {
            MapManager.Instance.ShowSelectiveObstacle(type,value);
        }

        public static void HideSelectiveObstacle(int type, int value)
        {
            MapManager.Instance.HideSelectiveObstacle(type, value);
        }       
    }
}
