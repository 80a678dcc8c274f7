/*
 * Extends a scene object with movement speed, facing control and tween-driven motion. Facing works
 * in two stages: methods set TargetDir, and sometimes the rotation at once, then LateUpdate
 * rotates toward TargetDir at TurnSpeed each frame. Motion uses one DOTween tweener at a time:
 * each start method kills the running one, and completion, stop or kill resets the moving and
 * on-ground flags. While the object moves on the ground, LateUpdate keeps it at ground height, and
 * a sink tween locks the on-ground flag so later calls cannot reset it.
 */
using UnityEngine;
using AttributeFunc;
using DG.Tweening;
using GameState;
using ConfigData;

namespace GameLogic
{
	public abstract class MovableSceneObject : SceneObject
	{
	    public delegate void MoveSpeedChangeCallback(float speed);

	    /// <summary>
	    /// When false, every facing method here returns without changing direction.
	    /// </summary>
	    [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("变换")]
        [AdvancedInspector.Descriptor(Name = "是否支持朝向更新")]
		[LuaInterface.NoToLuaAttribute]
        public bool SupportDIR = true;

        /// <summary>
        /// When false, LateUpdate no longer rotates toward TargetDir, but direct rotation still
        /// happens.
        /// </summary>
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("变换")]
        [AdvancedInspector.Descriptor(Name = "是否支持朝向动画")]
		[LuaInterface.NoToLuaAttribute]
        public bool SupportDIRAnimation = true;

		[AdvancedInspector.Group("debug")]
		[LuaInterface.NoToLuaAttribute]
		public AStarPathFinder.APath mWaypath = null;

		[AdvancedInspector.Group("debug")]
		[AdvancedInspector.Descriptor(Name = "默认移动速度")]
		[AdvancedInspector.Inspect]
		protected float _mDefaultMoveSpeed = 5f;
		protected float mMoveSpeed = EntityDefines.DEFAULT_MOVESPEED;
	    protected MoveSpeedChangeCallback mMoveSpeedChangeCallback;
	    protected bool mIsMoving = false;
	    protected Vector3 mMoveTweenTarget = Vector3.zero;
	    protected Tween mMoveTweener;
	    protected float mTurnSpeed = EntityDefines.DEFAULT_TURNSPEED;
		/// <summary>
		/// While true, SetOnGround ignores its argument. In this class, only StartSink sets it.
		/// </summary>
		protected bool mIsPosYLocked = false;

		protected MovableSceneObject()
		{}

		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public float MoveSpeed
		{
			get
			{
				return mMoveSpeed;
			}
			set
			{
				mMoveSpeed = value;
                if (mMoveSpeedChangeCallback != null)
                {
                    // The callback receives the new speed each time the setter runs, even when the
                    // value did not change.
                    mMoveSpeedChangeCallback(mMoveSpeed);
                }
			}
		}

        [AdvancedInspector.Group("网络数据")]
        [AdvancedInspector.Descriptor(Name = "默认移动速度")]
		[AdvancedInspector.Inspect]
		[LuaInterface.NoToLuaAttribute]
		public float DefaultMoveSpeed
		{
			get
			{
				return _mDefaultMoveSpeed;
			}
		}

		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public virtual bool IsMoving
		{
			get
			{
				return mIsMoving;
			}

			[LuaInterface.NoToLuaAttribute]
			set
			{
				mIsMoving = value;
			}
		}

		[AdvancedInspector.Group("网络数据")]
        [AdvancedInspector.Descriptor(Name = "转身速度")]
		[AdvancedInspector.Inspect]
		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public float TurnSpeed
		{
			get
			{
				return mTurnSpeed;
			}
			set
			{
				mTurnSpeed = value;
			}
		}

		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public void SetOnGround(bool flag)
		{
			// Skipped while a sink has locked the Y position, so the on-ground flag stays false.
			if (!mIsPosYLocked)
			{
				mIsOnGround = flag;
			}
		}

		public override bool StateIsMoving()
		{
			return IsMoving;
		}

		protected override void OnDestroy()
		{
            // Kills a running tween before the object is destroyed, so it no longer moves the
            // transform.
            if (mMoveTweener != null)
            {
                mMoveTweener.Kill();
                mMoveTweener = null;
            }
			base.OnDestroy();
		}

        /// <summary>
        /// 设置移动速度改变回调函数(Register by Root-known module)
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void SetMoveSpeedChangeCallback(MoveSpeedChangeCallback callback)
        {
            this.mMoveSpeedChangeCallback = callback;
        }

		/// <summary>
		/// 转向
		/// </summary>
		[LuaInterface.NoToLuaAttribute]
		public void Req_Turn(ushort dir)
		{
			MoveControl.Req_Turn(dir);
		}

		/// <summary>
		/// 朝向平面坐标
		/// </summary>
		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public bool FaceToXZNow(float x, float y)
		{
			if (!SupportDIR)
			{
				return true;
			}
		
			float targetAngle = TransformUtil.Axis2Angle((new Vector3(x, 0, y) - ThisTransform.position).normalized);
			// TargetDir is updated along with the rotation, so LateUpdate does not turn the object
			// back toward an older target.
			TargetDir = targetAngle;
			ThisTransform.localRotation = Quaternion.Euler(new Vector3(0, targetAngle, 0));
			return true;
		}
		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public bool FaceToXZ(float x, float y, float turnSpeed)
		{
			if (turnSpeed <= 0)
			{
				FaceToXZNow(x, y);
				return true;
			}

			float targetAngle = TransformUtil.Axis2Angle((new Vector3(x, 0, y) - ThisTransform.position).normalized);
			TurnTo(targetAngle, turnSpeed);
			return true;
		}

		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public bool FaceToXZNowWithOffset(float x, float y, float offset, bool reverse = false)
		{
			if (!SupportDIR)
			{
				return true;
			}

			float targetAngle;
			if (reverse)
			{
				// Reverse faces away from the point. The offset in degrees is added after the
				// angle is computed.
				targetAngle = TransformUtil.Axis2Angle((ThisTransform.position - new Vector3(x, 0, y)).normalized)
				+ offset;
			}
			else
			{
				targetAngle = TransformUtil.Axis2Angle((new Vector3(x, 0, y) - ThisTransform.position).normalized)
				+ offset;
			}
			TargetDir = targetAngle;
			ThisTransform.localRotation = Quaternion.Euler(new Vector3(0, targetAngle, 0));
			return true;
		}

		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public bool FaceToXZWithOffset(float x, float y, float turnSpeed, float offset, bool reverse = false)
		{
			if (turnSpeed <= 0)
			{
				FaceToXZNowWithOffset(x, y, offset, reverse);
				return true;
			}
			float targetAngle;
			if (reverse)
			{
				targetAngle = TransformUtil.Axis2Angle((ThisTransform.position - new Vector3(x, 0, y)).normalized)
				+ offset;
			}
			else
			{
				targetAngle = TransformUtil.Axis2Angle((new Vector3(x, 0, y) - ThisTransform.position).normalized)
				+ offset;
			}
			TurnTo(targetAngle, turnSpeed);
			return true;
		}
		/**
		 * 朝向实体
		 * 
		 * handle    实体byHandle
		 * turnSpeed 转身速度（度/秒）
		 */
		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public bool FaceToEntity(long handle, float turnSpeed)
		{
			Creature target = null;
			// Returns false without turning when the handle matches no entity.
			if (!EntityManager.Instance.FindEntity(handle, out target))
				return false;

			FaceToXZ(target.transform.position.x, target.transform.position.z, turnSpeed);

			return true;
		}

		/**
		 * 转向实体
		 * 
		 * handle    实体byHandle
		 */
		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public bool FaceToEntityNow(long handle)
		{
			Creature target = null;
			if (!EntityManager.Instance.FindEntity(handle, out target))
				return false;

			FaceToXZNow(target.transform.position.x, target.transform.position.z);

			return true;
		}

		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public override void ChangeDir(int dir, bool now)
		{
			if (!SupportDIR)
			{
				return;
			}

			TargetDir = dir;
			if (now)
			{
				// An immediate turn sets the rotation directly; otherwise LateUpdate turns the
				// object at the current TurnSpeed.
				ThisTransform.localRotation = Quaternion.Euler(new Vector3(0, dir, 0));
			}
			else
			{
				TurnTo(dir, TurnSpeed);
			}
		}

		/**
		 * 转向
		 * 
		 * targetAngle 最终朝向
		 * turnSpeed 转身速度（度/秒）
		 */
		[LuaInterface.NoToLuaAttribute(Bridge = true)]
		public float TurnTo(float targetAngle, float turnSpeed)
		{
			float currentAngle = ThisTransform.rotation.eulerAngles.y;
			// Estimated turning time, from the plain difference of the angles. Turning from 30 to
			// 90 at 120 degrees per second gives 0.5 seconds.
			float requiredtime = Mathf.Abs(targetAngle - currentAngle) / turnSpeed;
			if (!SupportDIR)
			{
				return requiredtime;
			}
            Vector3 turnTarget = new Vector3(0, targetAngle, 0);
			//角速度 = 度/s
			TargetDir = targetAngle;
			// The speed passed in replaces TurnSpeed, which LateUpdate uses for this turn and
			// later ones.
			mTurnSpeed = turnSpeed;
			return requiredtime;
		}

		[LuaInterface.NoToLuaAttribute]
		public virtual void StartMoveTween(Vector3 target, Ease easeFunc, float moveSpeed, bool isOnGround = true)
		{
			if (mMoveTweener != null)
			{
				// Killing a tween does not run its OnComplete, so ResetMoveTween clears the flags
				// here.
				mMoveTweener.Kill();
				ResetMoveTween();
			}
			mMoveTweenTarget = target;
			// SetSpeedBased makes moveSpeed a value in units per second instead of a duration.
			// SetRecyclable lets DOTween reuse the tween object.
			mMoveTweener = ThisTransform.DOLocalMove(target, moveSpeed).SetSpeedBased().SetEase(easeFunc).OnComplete(OnMoveTweenComplete)
				.SetRecyclable(true);
			SetOnGround(isOnGround);
			IsMoving = true;
		}

		[LuaInterface.NoToLuaAttribute]
		public void StartSink(float SinkValue, Ease easeFunc, float SinkSpeed)
		{
			if (mMoveTweener != null)
			{
				mMoveTweener.Kill();
				ResetMoveTween();
			}
			// The target is the current Y minus SinkValue, reached at SinkSpeed units per second.
			mMoveTweener = ThisTransform.DOLocalMoveY(ThisTransform.position.y - SinkValue, SinkSpeed)
			.SetSpeedBased().SetEase(easeFunc).OnComplete(OnSinkTweenComplete).SetRecyclable(true);
			// The lock is lifted just long enough to set the on-ground flag to false, then set
			// again. Later SetOnGround calls from tween resets or StopMovement cannot turn the
			// flag back on.
			mIsPosYLocked = false;
			SetOnGround(false);
			mIsPosYLocked = true;
			IsMoving = true;
		}

		[LuaInterface.NoToLuaAttribute]
		public void StartJumpTween(Vector3 target, float JumpPower, int JumpTimes, Ease easeFunc, float moveSpeed, bool forceGround = true)
		{
			if (mMoveTweener != null)
			{
				mMoveTweener.Kill();
				ResetMoveTween();
			}

		    mMoveTweenTarget = target;
            var distance = ThisTransform.position - target;
            // DOJump takes a duration, so it is derived from distance and speed: 6 units at 3 per
            // second take 2 seconds.
            var duration = distance.magnitude / moveSpeed;

            // A zero distance returns here after the previous tween was already killed, which
            // leaves the object standing.
            if (duration <= float.Epsilon)
                return;

            if (forceGround)
            {
                this.SetOnGround(true);
                this.DetectGround(target.x, target.z, out target.y);
            }

            mMoveTweener = ThisTransform.DOJump(target, JumpPower, JumpTimes, duration).SetEase(easeFunc).OnComplete(OnMoveTweenComplete)
                .SetRecyclable(true);
			IsMoving = true;
		}

		internal void EndMoveTween(bool snapToTarget)
		{
		    if (mMoveTweener == null)
                return;

		    mMoveTweener.Kill();
            // Snaps only when the 2D squared distance to the target is more than 0.625, about 0.79
            // units, and then places the object on the ground.
            if (snapToTarget && this.Distance2DSqr(mMoveTweenTarget) > 0.625f)
            {
                ThisTransform.position = mMoveTweenTarget;
                this.DetectGround();
            }
            ResetMoveTween();
		}

		[LuaInterface.NoToLuaAttribute]
		public void StopMovement()
		{
			EndMoveTween(false);
			IsMoving = false;
			SetOnGround(true);
		}

		private void ResetMoveTween()
		{
			mMoveTweener = null;
			IsMoving = false;
			SetOnGround(true);
		}

		private void OnMoveTweenComplete()
		{
			mMoveTweener = null;
			IsMoving = false;
			SetOnGround(true);
		}

		private void OnSinkTweenComplete()
		{
			// Unlike the other completions, this one does not restore the on-ground flag, so a
			// sunk object stays off the ground.
			mMoveTweener = null;
			IsMoving = false;
		}

		[LuaInterface.NoToLuaAttribute]
		public bool HasMoveTween()
		{
			return mMoveTweener != null;
		}

		protected virtual void LateUpdate()
		{
            if (SupportDIRAnimation)
            {
                // Compares integer parts only, so a TargetDir of 90.2 and a Dir of 90.9 count as
                // equal and no rotation runs.
                if ((int)TargetDir != (int)Dir)  // 当角度不变的情况下不再计算Quaternion.Euler，性能优化
                {
                    // Turns at most TurnSpeed times the frame time in degrees each frame. At 360
                    // and 60 frames per second, that is 6 degrees.
                    ThisTransform.localRotation = Quaternion.RotateTowards(
                        ThisTransform.localRotation,
                        Quaternion.Euler(new Vector3(0, TargetDir, 0)),
                        TurnSpeed * Time.deltaTime
                        );
                }
            }

			// Ground following runs only while the object is moving and on the ground, so a sink,
			// which clears the on-ground flag, is left to its tween.
			if (mIsMoving && mIsOnGround)
			{
				DetectGround();
			}
		}

		[LuaInterface.NoToLuaAttribute]
		public override void OnMoveSpeedChange(int new_value, int old_value)
		{
			// The incoming value is in hundredths, so 350 becomes a speed of 3.5.
			MoveSpeed = new_value * 0.01f;
		}
	}
}
