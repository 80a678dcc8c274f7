/*
 * A decorator that walks the creature's waypoint path, writing each next node into NextWayPoint
 * and running its child while nodes remain. Each child Success advances one node; a child Failure
 * stops the loop; running out of nodes ends it with Success. executionStatus is the shared state:
 * NextPathNode and OnChildExecuted write it, CanExecute reads it, and OnEnd clears it.
 */
using UnityEngine;
using DynamicPathfinding;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("获得寻路点\n循环调用直到失败或者没有下一个目标点")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"),TaskIcon("Assets/Icons/FindPath.png")]
    public class GetAStarPath : Decorator
    {
        public SharedVector3 NextWayPoint;
        public SharedVector3 TargetWayPoint;
        public SharedBool IsDirectional;
        public AStarPathFinder.APath path;
        /// <summary>
        /// Returns false when no path is held.
        /// </summary>
        public bool IsLastNode { get { if (path == null) return false; return path.IsLastNode(); } }
        GameLogic.Creature _mCreature;
        public override void OnAwake()
        {
            _mCreature = gameObject.GetComponent<GameLogic.Creature>();
        }

        public override void OnStart()
        {
            // Takes the path the creature holds now, then moves to its first node so the child has
            // a waypoint before it runs.
            path = _mCreature.mWaypath;
            NextPathNode();
        }
        /// <summary>
        /// The child runs only while the status is Inactive or Running.
        /// </summary>
        public override bool CanExecute()
        {
            if (executionStatus == TaskStatus.Failure) return false;
            if (executionStatus == TaskStatus.Success) return false;
            
            return true; 
        }
        public override void OnChildExecuted(TaskStatus childStatus)
        {
            // The child's status is stored first so that a Failure blocks CanExecute. On Success,
            // NextPathNode overwrites it with Running or Success.
            executionStatus = childStatus;
            if (childStatus == TaskStatus.Failure)
            {
                
            }
            else if (childStatus == TaskStatus.Success)
            {
                NextPathNode();
            }
        }
        TaskStatus executionStatus = TaskStatus.Inactive;
        public override void OnEnd()
        {
            // Cleared so the next start begins from Inactive.
            executionStatus = TaskStatus.Inactive;
        }
        public override void OnReset()
        {
        }
        void NextPathNode()
        {
            // With no path the task fails at once.
            if (path == null)
            {
                executionStatus = TaskStatus.Failure;
                return;
            }
            var item = path.MoveToNextNode();
            // A null node means the path is used up, and that counts as Success.
            if (item == null)
            {
                executionStatus = TaskStatus.Success;
                return;
            }
            // Only x and z come from the node; the height is set to 0.
            NextWayPoint.Value = new Vector3(item.x, 0, item.z);
            executionStatus = TaskStatus.Running;
        }
        public override void OnDrawGizmos()
        {
            if (path != null)
            {
                float v = 0;
                for (int i = 0; i < path.TotalNun; ++i)
                {
                    var item = path.GetNodeByIndex(i);
                    // DetectGround writes the ground height at each node into v, so each marker
                    // sits on the terrain. The target marker is placed the same way.
                    AStarPathFinder.GridMap.Instance.DetectGround(item.x, item.z, ref v);
                    Gizmos.DrawIcon(new Vector3(item.x, v, item.z), "marker-green.png", false);
                }

                AStarPathFinder.GridMap.Instance.DetectGround(TargetWayPoint.Value.x, TargetWayPoint.Value.z, ref v);
                Gizmos.DrawIcon(new Vector3(TargetWayPoint.Value.x, v, TargetWayPoint.Value.z), "marker-net.png", false);
            }
        }
    }
}
