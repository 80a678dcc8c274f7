using UnityEngine;
using GameLogic;
using Framework;
using GameUI;
using GameState;
using Net;

namespace GameState.Command
{
    /// <summary>
    /// Moves the creature along its navmesh path one waypoint at a time. Each Update steps toward
    /// the current waypoint on the XZ plane. On arrival it takes the next node from the path, turns
    /// the creature toward it and reports the new leg to the server.
    /// </summary>
    public class WalkNavMeshCommand : AnyCommand
    {
        // If stopped by other walk commands
        protected bool mIsStopByWalkCommand = false;
        // Max Speed of the movement
        protected float MoveSpeed;
        protected float TurnSpeed;

        /// <summary>
        /// Seconds between periodic position reports while walking. With 1, a report goes out once
        /// more than a second has passed since LastSyncTime. Zero or less turns periodic reports
        /// off.
        /// </summary>
        protected float SyncTime = 1f;
        protected float AnimtorSpeed = 1f;

        protected float LastSyncTime;
        // Error occured
        protected bool mHasError = false;

        /// <summary>
        /// Current waypoint. NextPathNode keeps NextPos2D equal to its x and z so that the movement
        /// step ignores height.
        /// </summary>
        protected Vector3 NextPos;
        protected Vector2 NextPos2D;
        protected Transform transform;
        //////////////////////////////////////////////////////////////////////////
        // Target position to move to
        protected Vector3 mTargetPosition;
        public Vector3 TargetPosition
        {
            get { return mTargetPosition; }
        }

        /// <summary>
        /// Taken from the creature in Init. If it is null, NextPathNode returns eFail and the
        /// command fails on its first Update.
        /// </summary>
        protected AStarPathFinder.NavMeshPathEx m_path = null;
        //////////////////////////////////////////////////////////////////////////
        public WalkNavMeshCommand()
        {
            mType = eCommandType.eWalkNavMeshCommand;
        }

        public static WalkNavMeshCommand Create()
        {
            // Init must be called after Create, because transform, mCreature and m_path are only
            // set there.
            return CommandPool.Spawn<WalkNavMeshCommand>(eCommandType.eWalkNavMeshCommand);
        }

        override public int CommandLayer
        {
            get { return 1; }
        }

        private void OnSpeedChanged(float speed)
        {
            // Reads the creature's current speed, not the argument. For example, speed 9 with a
            // default of 6 gives 1.5, while speed 15 gives 2.5, which is clamped to 2.
            AnimtorSpeed = Mathf.Clamp(mCreature.MoveSpeed / mCreature.DefaultMoveSpeed, cMinAnimtorSpeed, 2.0f);
            mCreature.SetAnimatorSpeed(AnimtorSpeed);
        }

        /// <summary>
        /// Returns true while still travelling. It returns false once the creature is within 0.01
        /// units of the waypoint (squared 0.0001), after snapping exactly onto NextPos.
        /// </summary>
        bool DoMove()
        {
            // The step scales with frame time, so speed 5 at deltaTime 0.02 advances 0.1 units.
            float speed = MoveSpeed * Time.deltaTime;
            Vector2 curPos2D = new Vector2(transform.position.x, transform.position.z);
            Vector2 tempPos = Vector2.MoveTowards(curPos2D, NextPos2D, speed);

            float height = 0;
            // Ground height is used only for in-between positions. On arrival the waypoint's own y
            // is used.
            mCreature.DetectGround(tempPos.x, tempPos.y, out height);
            if ((NextPos2D - tempPos).sqrMagnitude < 0.0001f)
            {
                transform.position = NextPos;
                return false;
            }
            else
            {
                transform.position = new Vector3(tempPos.x, height, tempPos.y);
                return true;
            }
        }

        public void SendToServer(Vector3 StartPos)
        {
            LastSyncTime = Time.time;
            mCreature.SendMoveToServer(StartPos, NextPos, false);
        }

        eCommandState NextPathNode()
        {
            if (m_path == null)
            {
                return eCommandState.eFail;
            }
            var bfinish = Vector3.zero;
            // MoveToNextNode returning true means the path is exhausted, which is reported as
            // eSuccess. Otherwise bfinish holds the next node.
            if (m_path.MoveToNextNode(out bfinish))
            {
                return eCommandState.eSuccess;
            }

            NextPos = bfinish;
            NextPos2D.x = NextPos.x;
            NextPos2D.y = NextPos.z;

            mCreature.FaceToXZ(NextPos.x, NextPos.z, TurnSpeed);

            // Sends the leg from the current position to the new waypoint and restarts the
            // periodic sync timer.
            SendToServer(this.transform.position);

            return eCommandState.eRunning;
        }

        public void Init(Creature cc, int id, int p, Vector3 tp)
        {
            mCreature = cc;
            mBehaviorID = id;
            mPriority = p;
            mTargetPosition = tp;
            this.transform = cc.ThisTransform;
            // The route is read from the creature's NavMeshPathEx and is not built from tp. tp is
            // only used for the arrival check and the start notification.
            this.m_path = this.mCreature.NavMeshPathEx;
        }

        public override void OnAwake()
        {
            // Paired with UnRegWalker in OnComplete.
            EntityUtils.RegWalker(mCreature);


            MoveSpeed = mCreature.MoveSpeed;
            TurnSpeed = mCreature.TurnSpeed;            
            AnimtorSpeed = Mathf.Clamp(MoveSpeed / mCreature.DefaultMoveSpeed, cMinAnimtorSpeed, 2.0f);
            mCreature.SetMoveSpeedChangeCallback(OnSpeedChanged);
            mCreature.IsMoving = true;
        }

        public override void OnStart()
        {
			if (StorySystem.Instance.IsPlayJump()) {
				mHasError = true;		//跳过播放时 	停止寻路
				return;
			}

            // A path that is missing or already finished counts as an error, so Update fails the
            // command on its first tick.
            eCommandState s = NextPathNode();

            if ( s == eCommandState.eFail || s == eCommandState.eSuccess)
            {
                this.mHasError = true;
                return;
            }
            this.mHasError = false;
            // Animation 1 is started only if it isn't already playing, so a running clip just gets
            // its speed updated.
            if (mCreature.CurrentAnimationID != 1)
            {
                mCreature.RunAnimator(1, false, AnimtorSpeed);
            }
            else
            {
                mCreature.SetAnimatorSpeed(AnimtorSpeed);
            }
            mCreature.OnMoveCommandStart(mType, mTargetPosition);
        }

        public override eCommandState Update()
        {
            // Speed is re-read every frame so changes affect movement at once, while
            // OnSpeedChanged handles the animator.
            MoveSpeed = mCreature.MoveSpeed;
            // OnStart runs lazily on the first Update.
            if (!this.mIsStarted)
            {
                this.mIsStarted = true;
                this.OnStart();
            }

            if (mHasError == true)
            {
                this.mCommandState = eCommandState.eFail;
                return this.mCommandState;
                
            }

            //walk
            if (DoMove())
            {
                //位置变化，根据时间消息同步玩家位置
                if (SyncTime > 0 && Time.time - LastSyncTime > SyncTime)
                {
                    SendToServer(this.transform.position);
                }
                this.mCommandState = eCommandState.eRunning;
            }
            else
            {
                // Reaching a waypoint uses up this frame. Movement toward the next node resumes on
                // the following Update.
                this.mCommandState = NextPathNode();
            }
            return this.mCommandState;
        }


        public void CheckIfArrived()
        {
            //位置和指定的位置不一样，给服务器发一条stop的消息。
            if (mCreature.Distance2DSqr(mTargetPosition) > 0.0001f)
            {
                mCreature.SendStopMoveToServer();
            }
        }

        // Stopped
        public override bool OnStop(Command NextCommand)
        {
            mCreature.IsMoving = false;
            //如果走路传送启动完成，则不死锁，强制执行为真。
            if (NextCommand == null && CheckIfArrivedTeleport())
            {
                return true;
                
            }
            // When handing over to another navmesh walk, no stop message is sent.
            if (NextCommand == null || NextCommand.CommandType != eCommandType.eWalkNavMeshCommand)
            {
                this.CheckIfArrived();
            }
            
            mCreature.OnMoveCommandStop(mType, (NextCommand == null) ? eCommandType.eInvalid : NextCommand.CommandType);
            return true;
        }

        public override void OnEnd()
        {
            if (mHasError)
            {
                //如果异常结束事件，则同步角色位置到服务器
                mCreature.SendMoveToServer(mCreature.transform.position, mCreature.transform.position, false);
            }
            // The teleport case skips the idle animation.
            if (CheckIfArrivedTeleport())
            {
                mCreature.IsMoving = false;
                mCreature.OnMoveCommandEnd(mType);
                return;
            }

            mCreature.IsMoving = false;
            // The idle animation (0) is played only when the joystick isn't driving movement.
            if (!PlayerAvatarControl.IsJoyMove)
            {
                mCreature.RunAnimator(0, false, 1);
            }
            
            
            mCreature.OnMoveCommandEnd(mType);
        }

        public override void OnComplete()
        {
            // Detaches the speed callback and unregisters the walker before the base completion
            // runs.
            mCreature.SetMoveSpeedChangeCallback(null);
            EntityUtils.UnRegWalker(mCreature);
            base.OnComplete();
        }

        public bool CheckIfArrivedTeleport()
        {
            bool ret = PlayerAvatarControl.CheckIfArrivedTeleport();
            return ret;


        }

    }


}
