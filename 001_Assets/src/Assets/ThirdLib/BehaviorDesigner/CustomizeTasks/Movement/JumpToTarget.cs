/*
 * Moves the Creature in a jump toward TargetPoint. Horizontal motion runs at a constant
 * ForwardSpeed, while a vertical speed under the custom Gravity first lifts the body and then
 * brings it down (with the default negative Gravity). OnStart works out the flight time from
 * distance and speed, derives the launch speed, optionally faces the target and sets the first
 * pose. OnUpdate advances the position each frame, changes pose from the PoseIDs list every
 * SwitchTime seconds, and succeeds once the XZ distance to the target is tiny. Both the success
 * path and OnEnd put the Actor back on pose 0.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// 跳跃
    /// </summary>
    [TaskCategory("位移")]
    [TaskDescription("跳跃移动")]
    [TaskIcon("Assets/Icons/JumpToTarget.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class JumpToTarget : Action
    {
        public override void OnAwake()
        {
            mCreature = gameObject.GetComponent<GameLogic.Creature>();
            mTransform = mCreature.transform;
            mActor = gameObject.GetComponent<ActorSystem.Actor>();
            mRandomPoseIDs = new List<int>();

            mIndex = 0;
        }
        public override void OnStart()
        {

            // Only the target's X and Z drive horizontal motion. Height comes from the gravity
            // simulation.
            mTarget2D = new Vector2(TargetPoint.Value.x, TargetPoint.Value.z);

            mForwardSpeed = ForwardSpeed.Value;

            //我们根据当前朝前方移动的速度和到达目的地的距离计算出移动花费时间
            float forwardDist = (mCreature.ThisTransform.position - TargetPoint.Value).magnitude;
            // Flight time T is distance divided by speed, with the distance measured in 3D from
            // the current position. For example, 10 units at speed 5 gives T = 2 seconds.
            mTotalTime = forwardDist / mForwardSpeed;
            mPassTime = 0;
            // mLastTime counts down the remaining flight time, and mPassTime counts time since the
            // last pose change. OnUpdate uses both to decide when to switch poses.
            mLastTime = mTotalTime;

            //方向上的运动按h=1/2*g*t*t来，这里我们自定义重力大小，那么初速度v=-1/2*g*t
            mUpSpeed = -0.5f * mTotalTime * Gravity;


            //设置朝向
            if (FaceToTarget)
            {
                mCreature.FaceToXZ(TargetPoint.Value.x, TargetPoint.Value.z, 0);
            }

            //设置初始动画
            int poseID = GetPoseID();

            mActor.SetAnimationPose(poseID, true);
            mActor.RunAnimator(1020, false);
        }

        public override TaskStatus OnUpdate()
        {
            mPassTime += Time.deltaTime;
            mLastTime -= Time.deltaTime;

            // A pose switches only when at least SwitchTime has passed since the last switch and
            // at least SwitchTime of flight remains, so no new pose starts just before landing.
            // Resetting mPassTime starts timing the next interval.
            if (mPassTime >= SwitchTime.Value && mLastTime >= SwitchTime.Value)
            {
                mPassTime = 0;

                //通知表演组件切换动作
                var poseID = GetPoseID();

                mActor.SetAnimationPose(poseID, true);
            }

            //水平方向移动
            float deltaDist = mForwardSpeed * Time.deltaTime;
            Vector2 currPos = new Vector2(mTransform.position.x, mTransform.position.z);
            Vector2 next = Vector2.MoveTowards(currPos, mTarget2D, deltaDist);

            //垂直方向移动
            float deltaUp = mUpSpeed * Time.deltaTime;
            // The launch speed was -0.5 * T * Gravity, and it then changes by Gravity each second.
            // With T = 2 and Gravity -9.8, it starts at 9.8, reaches zero at 1 second and -9.8 at
            // 2 seconds, which returns the body to its starting height.
            mUpSpeed += Gravity * Time.deltaTime;
            float nextY = mTransform.position.y + deltaUp;
            // Height is clamped at 0, so the body never goes below y = 0 during the jump.
            if (nextY <= float.Epsilon)
            {
                nextY = 0;
            }

            //定位新的位置
            Vector3 futurePos = new Vector3(next.x, nextY, next.y);
            mTransform.position = futurePos;

            //判断是否即将到达目标点
            if (mCreature.Distance2DSqr(TargetPoint.Value) <= 0.0001f )
            {
                // On arrival the body snaps exactly onto the target, including its y, and the pose
                // returns to 0 before the task succeeds.
                mTransform.position = TargetPoint.Value;
                mActor.SetAnimationPose(0, true);
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }
        public override void OnEnd()
        {
            // OnEnd also runs when the task is stopped early, so the Actor ends on pose 0 in
            // either case.
            mActor.SetAnimationPose(0, true);
        }
        public override void OnBehaviorComplete()
        {

        }

        int GetPoseID()
        {
            int poseID = 0;

            if (RandomPose.Value)
            {
                // In random mode the working list is refilled from PoseIDs whenever it is empty,
                // and each pick is removed from it. Every pose is therefore used once before any
                // pose repeats.
                if (mRandomPoseIDs.Count == 0)
                {
                    //第一次随机，将数据全部记录
                    mRandomPoseIDs.AddRange(PoseIDs.Value);
                }

                //随机一个
                mIndex = Random.Range(0, mRandomPoseIDs.Count);
                poseID = mRandomPoseIDs[mIndex];

                //移除一个
                mRandomPoseIDs.RemoveAt(mIndex);
            }
            else
            {
                //顺序取
                poseID = PoseIDs.Value[mIndex++];
                // In order mode the index wraps to 0 after the last entry, so with three IDs the
                // positions picked go 0, 1, 2, 0, and so on.
                if (mIndex >= PoseIDs.Value.Count)
                {
                    mIndex = 0;
                }
            }
            return poseID;
        }

        //是否朝向目标点
        public bool FaceToTarget = true;

        //目标位置
        public SharedVector3 TargetPoint;
        //动作ID列表
        public SharedIntList PoseIDs;
        //是否随机动作顺序
        public SharedBool RandomPose;
        //切换动作的时间
        public SharedFloat SwitchTime;
        //朝前移动速度
        public SharedFloat ForwardSpeed;
        //重力大小
        public float Gravity = -9.8f;

        public SharedBool PlayEndAct;
        //目标Creature
        private GameLogic.Creature mCreature;
        private Transform mTransform;
        private ActorSystem.Actor mActor;

        private Vector2 mTarget2D = Vector2.zero;
        private float mUpSpeed;
        private float mForwardSpeed;
        private float mTotalTime;
        private float mPassTime;
        private float mLastTime;

        List<int> mRandomPoseIDs;
        int mIndex;
    }
}
