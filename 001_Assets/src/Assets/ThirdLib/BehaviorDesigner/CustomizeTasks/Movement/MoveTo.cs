/*
 * Moves the Creature in a straight line on the XZ plane toward TargetPoint at MoveSpeed units per
 * second, placing it at the height DetectGround reports for each step. OnStart marks the Creature
 * as moving and resolves the target. OnUpdate steps toward it until the last step lands within
 * 0.01 units. OnEnd and OnBehaviorComplete clear the moving flag. DoStart and DoMove are virtual,
 * so subclasses can reuse or replace the start and step logic.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("位移")]
    [TaskDescription("指定时间内移动到目标点")]
    [TaskIcon("Assets/Icons/MoveTo.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class MoveTo : Action
    {
        public SharedVector3 TargetPoint;

        public float MoveSpeed = 1;

        //朝着目标移动,如果到达后，设定坐标是否直接设置为目标点

        public bool SetTargetPointWhenEnds = true;

        protected Transform this_transform;
        protected GameLogic.Creature _mCreature;

        /// <summary>
        /// OnUpdate checks this before moving, and a Failure value makes the task fail without
        /// taking a step.
        /// </summary>
        protected TaskStatus executionStatus = TaskStatus.Inactive;

        protected Vector3 mTarget;
        protected Vector2 mTarget2D;

        public virtual TaskStatus DoMove()
        {
            float deltaDist = MoveSpeed * Time.deltaTime;
            Vector2 currPos = new Vector2(this_transform.position.x, this_transform.position.z);
            Vector2 next = Vector2.MoveTowards(currPos, mTarget2D, deltaDist);
            float y = 0;
            _mCreature.DetectGround(next.x, next.y, out y);

            // Arrival is tested on the step just taken. The final step snaps to mTarget, including
            // its resolved height, instead of the ground height found for that step.
            if ((mTarget2D-next).sqrMagnitude < 0.0001f)
            {
                this_transform.position = mTarget;
                return TaskStatus.Success;
            }
            else
            {
                this_transform.position = new Vector3(next.x, y, next.y);
                return TaskStatus.Running;
            }
        }

        public virtual bool DoStart()
        {
            mTarget = TargetPoint.Value;
            // A target y of exactly 0 is treated as unset and replaced with the ground height at
            // the target's XZ.
            if(mTarget.y == 0)
            {
                _mCreature.DetectGround(mTarget.x, mTarget.z, out mTarget.y);
            }

            mTarget2D.x = mTarget.x;
            mTarget2D.y = mTarget.z;
            return true;
        }

        public override void OnAwake()
        {
            executionStatus = TaskStatus.Inactive;
            _mCreature = gameObject.GetComponent<GameLogic.Creature>();
            this_transform = _mCreature.transform;
        }

        public override void OnStart()
        {
            _mCreature.IsMoving = true;
            DoStart();
        }

        public override void OnEnd()
        {
            _mCreature.IsMoving = false;
        }

        public override TaskStatus OnUpdate()
        {
            if (executionStatus == TaskStatus.Failure)
            {
                return executionStatus;
            }

            return DoMove();
        }

        void OnArrive()
        {
        }

        public override void OnReset()
        {
        }
        public override void OnBehaviorComplete()
        {
            _mCreature.IsMoving = false;
        }
        
        public override void OnDrawGizmos()
        {
            var pos = TargetPoint.Value;
            float height = 0;
            // The gizmo marker is drawn at the grid map's ground height under the target's XZ,
            // ignoring the target's own y.
            AStarPathFinder.GridMap.Instance.DetectGround(pos.x,pos.z,ref height);
            Vector3 realpos = new Vector3(pos.x, height, pos.z);
            Gizmos.DrawIcon(realpos, "marker-red.png", false);
        }


    }
}
