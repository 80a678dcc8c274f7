/*
 * Drives a Creature toward mTarget through MoveTo, using the creature's own speed and turn rate.
 * It plays a walk animation whose playback speed follows the move speed, and turns the creature to
 * face the target. OnStart marks the creature as moving and runs DoStart, and OnUpdate refreshes
 * MoveSpeed each tick before calling DoMove. OnEnd and OnBehaviorComplete clear the speed callback
 * that DoStart may register.
 */
using UnityEngine;
using GameLogic;
using UnityCommon;
using GameUtility;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using GameCore;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("移动到目标点")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/WalkTo.png")]
	[TaskCategory("位移")]
    public class WalkTo : MoveTo
    {
		public SharedInt WalkanimationID;
		public float TurnSpeed;
		public float MinAnimtorSpeed = 0.01f;
		public float MaxAnimtorSpeed = 2.0f;
		public float AnimtorSpeed = 1.0f;

        public override bool DoStart()
        {
            if (!base.DoStart())
                return false;

            MoveSpeed = _mCreature.MoveSpeed;

            // 转向速度小于0，则使用默认转向速度
            if (TurnSpeed <= 0.0f)
            {
                // The fallback is written into the field, so later starts reuse this value even if
                // the creature's TurnSpeed changes.
                TurnSpeed = _mCreature.TurnSpeed;
            }

			int walkAnimationID = WalkanimationID.Value;

			// A negative ID, or an animation already playing, skips the animation restart, and no
			// speed callback is registered.
			if ((walkAnimationID >= 0) && (walkAnimationID != _mCreature.CurrentAnimationID))
			{
				_mCreature.SetMoveSpeedChangeCallback(OnSpeedChanged);
				// For example, MoveSpeed 3 over DefaultMoveSpeed 2 gives 1.5, while 5 over 2 gives
				// 2.5 and clamps to 2.0.
				AnimtorSpeed = Mathf.Clamp(MoveSpeed / _mCreature.DefaultMoveSpeed, MinAnimtorSpeed, MaxAnimtorSpeed);
				_mCreature.RunAnimator(walkAnimationID, false, AnimtorSpeed);
			}

            // 鼠标，键盘，加上摇杆无效的时候;总之就是始终开启移动朝向问题
            _mCreature.FaceToXZ(mTarget.x, mTarget.z, TurnSpeed);

			return true;
		}

		public override void OnAwake()
		{
			base.OnAwake();
		}

		public override void OnStart()
		{
			// IsMoving is set before DoStart and cleared in OnEnd, bracketing the whole run.
			_mCreature.IsMoving = true;
			DoStart();
		}

        public override void OnEnd()
        {
			_mCreature.IsMoving = false;
			_mCreature.SetMoveSpeedChangeCallback(null);
        }

		// Return running until the transform has moved
		public override TaskStatus OnUpdate()
		{
			// executionStatus comes from MoveTo; a Failure stops the task before any movement
			// step.
			if (executionStatus == TaskStatus.Failure) {
				return executionStatus;
			}

            MoveSpeed = _mCreature.MoveSpeed;
			return DoMove();
		}

		private void OnSpeedChanged(float speed)
		{
			// Only the upper bound applies here, so 0.01 over a default of 2 gives 0.005, below
			// MinAnimtorSpeed. The speed argument is ignored in favour of the creature's current
			// MoveSpeed.
			AnimtorSpeed = Mathf.Min(_mCreature.MoveSpeed / _mCreature.DefaultMoveSpeed, MaxAnimtorSpeed);
			_mCreature.SetAnimatorSpeed(AnimtorSpeed);
		}

		public override void OnBehaviorComplete()
		{
			_mCreature.SetMoveSpeedChangeCallback(null);
		}
	}
}
