/*
 * Builds and runs a single skill cast for a creature as a pooled command. DoParseConfig reads the
 * skill config and, when retargeting is needed, calls DoCollideBySkill and DoCollideSelf. These
 * pick a target or fill _mTargets, and they write a target position into mTargetPositionX/Z.
 * DoParseMoveConfig and DoParseMoveSkill then work out a clamped landing point for any
 * displacement the skill applies, and DoPrepare can turn a stored target position into the move
 * destination and show warning regions. On each tick, OnBehaviorUpdate maps the action manager's
 * status to a command state, gated by a behavior timer, and UpdateChannel adds channel timing on
 * top. Interrupts and messages reach the running action by setting its shared variables.
 */
using UnityEngine;
using System.Collections.Generic;
using ActorSystem;
using GameCore;
using GameLogic;
using Helpers;
using UnityCommon;
using ConfigData;
using ActionSystem;
using AStarPathFinder;
using EliteAsset;
using Framework;

namespace GameState.Command
{
    /// <summary>
    /// Holds per-cast state: the next chained skill, the cast position, channel timing and the hit
    /// list. The movement and target fields it fills come from CastSkillBase.
    /// </summary>
    public class CastSkillCommand : CastSkillBase
    {
        // 变量声明 
        const float AlarmYOffset = 0.1f;

        /// <summary>
        /// 下个技能释放时间
        /// </summary>
        protected float mNextSkillDueTime;
        /// <summary>
        /// 下个技能
        /// </summary>
        protected int mNextSkillID;
        /// <summary>
        /// 下个技能延迟
        /// </summary>
        protected float mNextSkillDelay;

        /// <summary>
        /// 施法位置 释放点
        /// </summary>
        protected Vector3 castPos;

        /// <summary>
        /// 是否吟唱
        /// </summary>
        protected bool mIsChannel;

        /// <summary>
        /// 吟唱时间
        /// </summary>
        protected float mChannelDuration;

        /// <summary>
        /// 吟唱结束的时间
        /// </summary>
        protected float mChannelEndTime;

        public const int KickOutOffset = 1000;

        /// <summary>
        /// Hit list that the creature's collider fills through a ref argument. In retarget mode it
        /// holds only the search result, and it is cleared as soon as the first hit has been taken
        /// as the target. Reset also clears it.
        /// </summary>
        protected List<ActorEasyCollider2D.CollideInfo> _mTargets = new List<ActorEasyCollider2D.CollideInfo>();

        /// <summary>
        /// Stamps the command type so that the instance matches the type key used by
        /// CommandPool.Spawn in Create.
        /// </summary>
        public CastSkillCommand() { mType = eCommandType.eCastSkillCommand; }

        /// <summary>
        /// Instances come from CommandPool rather than from new, so Reset is what returns the
        /// fields to their defaults before the instance is reused.
        /// </summary>
        public static CastSkillCommand Create()
        {
            return CommandPool.Spawn<CastSkillCommand>(eCommandType.eCastSkillCommand);
        }

        public static List<long> EMPTY_TARGET = new List<long>();

        /// <summary>
        /// 是否吟唱技能命令
        /// </summary>
        public override bool IsChannelCommand
        {
            get { return mIsChannel; }
        }

        /// <summary>
        /// 重置对象状态
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            mNextSkillID = 0;
            mNextSkillDueTime = 0;

            // A value of -1 means "no channel pending". UpdateChannel acts on the duration only
            // while it is above 0, and on the end time only while it is above 0.
            mChannelDuration = -1;
            mChannelEndTime = -1;
            mIsChannel = false;

            _mTargets.Clear();
        }

        /// <summary>
        /// Shows warning regions around the caster at cast time. It does nothing when the config,
        /// the action or its alarm region list is missing.
        /// </summary>
        protected void DOSKillAlarm()
        {
            if (_mConfig == null || _mAction == null || _mConfig.alarmRegion == null)
                return;

            // For any range center other than self, the regions are centred on the creature's
            // current position. For the self center, a positive offset pushes the centre forward,
            // so with an offset of 200 the centre moves 200 * TOMETER along the facing direction.
            Vector3 basePos = mCreature.ThisTransform.position;

            // 释放位置中心
            eSkillRangeCenter center = (eSkillRangeCenter)_mAction.rangeCenter;
            switch (center)
            {
                case eSkillRangeCenter.eSelf:
                    {
                        // 施法点偏移
                        int centerOffset = _mAction.centerOffset;
                        if (centerOffset > 0)
                        {
                            basePos = basePos + mCreature.ThisTransform.forward * centerOffset * TOMETER;
                        }
                        break;
                    }
            }

            // With exactly one region, the overload that also takes the config's main action is
            // used. With several regions, the whole list is passed. The facing yaw orients every
            // region.
            if (_mConfig.alarmRegion.Count == 1)
            {
                SkillControl.CreateAlarmRegion(_mConfig.mainAction, _mConfig.alarmRegion[0], basePos, mCreature.ThisTransform.eulerAngles.y, 2);
            }
            else
            {
                SkillControl.CreateAlarmRegion(_mConfig.alarmRegion, basePos, mCreature.ThisTransform.eulerAngles.y, 2);
            }
        }

        /// <summary>
        /// Converts a previously stored target position into the move destination. It then clears
        /// that position to -1 so the same position cannot be consumed twice.
        /// </summary>
        public override void DoPrepare()
        {
            MotionVelocityPosition = Vector3.zero;
            if (_mConfig != null)
            {
                mBehaviorTime = _mConfig.behaviorTime * TOSEC;
            }

            // Both coordinates must be at or below epsilon to count as "no target position". For
            // example, (0, 0) or (-1, -1) means no move, but (3, -2) starts a move because the AND
            // fails on x.
            if (mTargetPositionX <= float.Epsilon && mTargetPositionZ <= float.Epsilon)
            {
                _mIsMoving = false;
            }
            else
            {
                _mIsMoving = true;
                _mMovePositionX = mTargetPositionX;
                _mMovePositionZ = mTargetPositionZ;
                mTargetPositionX = -1;
                mTargetPositionZ = -1;
            }

            DOSKillAlarm();
        }

        /// <summary>
        /// Compares the unscaled time since _mBehaviorTimeStart with _mBehaviorTime. For example,
        /// with a start of 10.0 and a duration of 0.5, the command becomes ready at 10.6. Readiness
        /// drops its priority to 0 and lets OnBehaviorUpdate report success once the action has
        /// succeeded.
        /// </summary>
        public void OnBehaviorTimeUpdate()
        {
            float deltaTime = Time.unscaledTime - _mBehaviorTimeStart;
            if (deltaTime > _mBehaviorTime)
            {
                mPriority = 0;
                mIsReadyForNextCommand = true;
            }
        }

        /// <summary>
        /// Does nothing without a config. Retargeting runs first, so DoParseMoveConfig can aim the
        /// displacement at a freshly picked mTargetHandle.
        /// </summary>
        public override void DoParseConfig()
        {
            if (_mConfig == null)
                return;

            // The caster's position at parse time is the origin for collision and for the target
            // direction. DoParseMoveSkill or DoParseRush may later move it to the landing point.
            castPos = mCreature.ThisTransform.position;
            if (_mNeedRetarget)
            {
                DoCollideBySkill(castPos, true);
            }

            _mBehaviorTimeStart = Time.unscaledTime;
            // The moving flag is cleared before the move is parsed, so a skill without
            // displacement, or with an unreachable landing point, leaves the caster in place.
            _mIsMoving = false;
            mBehaviorTime = _mConfig.behaviorTime * TOSEC;

            // 解析移动参数
            DoParseMoveConfig();

            // 吟唱解析
            mChannelDuration = _mConfig.GetChannelTime(mSkillLevel);
            // Any positive channel time marks the command as channelled. UpdateChannel later
            // consumes mChannelDuration to set the end time.
            if (mChannelDuration > 0)
            {
                mIsChannel = true;
            }
        }

        /// <summary>
        /// Runs only for a non-zero moveDis; negative distances are passed through and flipped
        /// later. For the target move types the direction comes from the cast position to the
        /// target entity. The target-or-position type falls back to the facing direction when there
        /// is no handle or the entity is not found. The pure target type only logs a warning and
        /// does not move.
        /// </summary>
        protected virtual void DoParseMoveConfig()
        {
            if (_mConfig.moveDis != 0)
            {
                switch ((eSkillMoveType)_mConfig.moveType)
                {
                    case eSkillMoveType.eTarget:
                    case eSkillMoveType.eTargetORPos:
                        {
                            if (mTargetHandle == 0)
                            {
                                if ((eSkillMoveType)_mConfig.moveType == eSkillMoveType.eTargetORPos)
                                {
                                    DoParseMoveSkill(mCreature.ThisTransform.forward, _mConfig.moveDis * TOMETER);
                                }
                                else
                                {
                                    Debug.LogWarningFormat("没有设置目标,设置位移必须要有目标");
                                }
                                return;
                            }

                            Creature target = null;
                            if (!EntityManager.Instance.FindEntity(mTargetHandle, out target))
                            {
                                if ((eSkillMoveType)_mConfig.moveType == eSkillMoveType.eTargetORPos)
                                {
                                    DoParseMoveSkill(mCreature.ThisTransform.forward, _mConfig.moveDis * TOMETER);
                                }
                                else
                                {
                                    Debug.LogWarningFormat("目标已经丢失,设置位移必须要有目标");
                                }
                                return;
                            }

                            // The direction is normalized, so the configured distance alone
                            // decides how far the caster travels, whatever the distance to the
                            // target.
                            Vector3 dir = target.ThisTransform.position - castPos;
                            float move = _mConfig.moveDis * TOMETER;
                            DoParseMoveSkill(dir.normalized, move);
                            break;
                        }
                    default:
                        {
                            DoParseMoveSkill(mCreature.ThisTransform.forward, _mConfig.moveDis * TOMETER);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 技能计算位移
        /// </summary>
        /// <param name="forward"></param>
        /// <param name="moveDis"></param>
        public virtual void DoParseMoveSkill(Vector3 forward, float moveDis)
        {
            // Finds a landing point along forward that is at most moveDis away and sets
            // _mMovePositionX/Z and _mIsMoving when one is accepted. The branches differ only in
            // how blockers shorten the path.
            Vector3 targetPos;
            // 计算当前位置与目标位置的出去外的点 目标位置无效
            Transform trans = mCreature.ThisTransform;
            Vector3 curPos = trans.position;

            // A negative distance means moving backwards. For example, -3 along the facing
            // direction becomes 3 along the reversed direction.
            if (moveDis < 0)
            {
                moveDis = moveDis * -1;
                forward = forward * -1;
            }

            // 是否穿人
            bool useRay = false;
            // With a movePass of 2, only the wall layer stops the ray, and the path is clipped to
            // the hit point. The landing point must then be walkable within a radius of 0.25 and
            // must pass the height-difference check against Skill_ShiftMoveHeight.
            if (_mConfig.movePass == 2)
            {
                RaycastHit hitInfo;
                Ray ray = new Ray();
                ray.origin = curPos;
                ray.direction = forward;

                if (Physics.Raycast(ray, out hitInfo, moveDis, 1 << SceneDefault.LAYER_WALL))
                {
                    targetPos = hitInfo.point;
                    moveDis = (targetPos - curPos).magnitude;
                }
                else
                {
                    targetPos = curPos + forward * moveDis;
                }

                //目标位置有效性判断
                float ShiftHeight = OptionInterface.Skill_ShiftMoveHeight;
                if (MapHelper.CanMove(targetPos.x, targetPos.z, 0.25f) && MapHelper.DifferHeight(curPos.x, curPos.z, targetPos.x, targetPos.z, ShiftHeight) <= 0f)
                {
                    _mIsMoving = true;
                    _mMovePositionX = targetPos.x;
                    _mMovePositionZ = targetPos.z;
                }
                else
                {
                    bool valud = false;
                    // When the landing point is rejected, the code steps back by one length of
                    // forward per iteration, up to ceil(moveDis) - 1 times. For example, a
                    // distance of 4 tries 3, 2 and then 1 units out, and the first cell that
                    // passes both checks wins. If none passes, _mIsMoving keeps its earlier value.
                    for (int i = 1; i < moveDis; i++)
                    {
                        targetPos = targetPos - forward;
                        valud = MapHelper.CanMove(targetPos.x, targetPos.z, 0.25f);
                        if (valud)
                        {
                            //目标位置有效，判断位置高度差
                            valud = (MapHelper.DifferHeight(curPos.x, curPos.z, targetPos.x, targetPos.z, ShiftHeight) <= 0f);
                            if (valud)
                            {
                                _mIsMoving = true;
                                _mMovePositionX = targetPos.x;
                                _mMovePositionZ = targetPos.z;
                                break;
                            }
                        }
                    }
                }

            }
            // 计算落脚点
            else if (MapHelper.GridPathOnDirection(curPos, forward, moveDis, out targetPos))
            {
                float movePositionX = targetPos.x;
                float movePositionZ = targetPos.z;
                moveDis = (new Vector2(curPos.x, curPos.z) - new Vector2(movePositionX, movePositionZ)).magnitude;
                // Moves no longer than TICK_INTERVAL are ignored, and _mIsMoving stays as it was.
                if (moveDis > TICK_INTERVAL)
                {
                    if (_mConfig.movePass == 0)//可以穿人
                    {
                        // With a current target, the forward ray uses the variant that excludes
                        // that handle, so the chosen target does not shorten the path. Without a
                        // target, any hit counts. If the ray call returns false, the move is
                        // cancelled.
                        long handle = mTargetHandle;
                        if (handle == 0)// 没有目标
                        {
                            useRay = mCreature.RayCastForward(forward, moveDis, ref movePositionX, ref movePositionZ);
                        }
                        else
                        {
                            useRay = mCreature.RayCastForwardButTarget(handle, forward, moveDis, ref movePositionX, ref movePositionZ);
                        }

                        if (useRay)
                        {
                            _mMovePositionX = movePositionX;
                            _mMovePositionZ = movePositionZ;
                            _mIsMoving = true;
                        }
                        else
                        {
                            _mIsMoving = false;
                        }
                    }
                    else if (_mConfig.movePass == 3) //可以穿墙
                    {
                        useRay = mCreature.RayCastForward(forward, moveDis, ref movePositionX, ref movePositionZ);
                        if (useRay)
                        {
                            _mMovePositionX = movePositionX;
                            _mMovePositionZ = movePositionZ;
                            _mIsMoving = true;
                        }
                        else
                        {
                            _mIsMoving = false;
                        }
                    }
                    else
                    {
                        // For the remaining movePass values, a creature standing at the landing
                        // point shortens the move. The new length is the distance between the
                        // centres minus both collision radii and 0.25. For example, a distance of
                        // 5 with radii of 0.5 and 0.5 gives 3.75. If that length is not positive,
                        // no move is set.
                        Creature destEntity = mCreature.RayCastPosition(new Vector3(movePositionX, 0, movePositionZ));
                        if (destEntity)
                        {
                            Transform srcTransform = mCreature.ThisTransform;
                            Transform destTransform = destEntity.ThisTransform;
                            Vector3 vector = srcTransform.position - destTransform.position;
                            float newMoveDis = vector.magnitude - (mCreature.CollisionRadius + destEntity.CollisionRadius + 0.25f);
                            if (newMoveDis > 0)
                            {
                                if (Helpers.MapHelper.GridPathOnDirection(curPos, forward, newMoveDis, out targetPos))
                                {
                                    _mIsMoving = true;
                                    _mMovePositionX = targetPos.x;
                                    _mMovePositionZ = targetPos.z;
                                }
                            }
                        }
                        else
                        {
                            _mMovePositionX = movePositionX;
                            _mMovePositionZ = movePositionZ;
                            _mIsMoving = true;
                        }
                    }
                }
            }

            // When moveOpp is 1, the cast origin follows the caster to the landing point. The Y
            // value is the ground height found there, starting from the current height.
            if (_mIsMoving && _mConfig.moveOpp == 1)
            {
                float height = curPos.y;
                GridMap.Instance.DetectGround(_mMovePositionX, _mMovePositionZ, ref height);
                castPos = new Vector3(_mMovePositionX, height, _mMovePositionZ);
            }
        }

        /// <summary>
        /// Reads the chained skill and its delay for the current skill level. A due time is set
        /// only for an ID above 0, so with the time at 20.0 and a delay of 1.5 it becomes 21.5.
        /// </summary>
        public virtual void DoParseNextSkill()
        {
            _mConfig.ParseNextSkill(mSkillLevel, out mNextSkillID, out mNextSkillDelay);
            if (mNextSkillID > 0)
            {
                mNextSkillDueTime = Time.unscaledTime + mNextSkillDelay;
            }
        }

        public override eCommandState OnUpdate()
        {
            return OnBehaviorUpdate();
        }

        /// <summary>
        /// A failure is sticky: once the state is eFail, neither the timer nor the action status is
        /// read again.
        /// </summary>
        public override eCommandState OnBehaviorUpdate()
        {
            if (mCommandState == eCommandState.eFail)
            {
                return eCommandState.eFail;
            }

            // The timer must be updated before the switch, because a Success status becomes
            // eSuccess only after OnBehaviorTimeUpdate has set mIsReadyForNextCommand. Until then,
            // the command reports eRunning.
            OnBehaviorTimeUpdate();
            switch (mActionManager.CurrentActionStatus)
            {
                case ActionStatus.Running:
                    mCommandState = eCommandState.eRunning;
                    break;
                case ActionStatus.Failure:
                    mCommandState = eCommandState.eFail;
                    break;
                case ActionStatus.Success:
                    mCommandState = mIsReadyForNextCommand ? eCommandState.eSuccess : eCommandState.eRunning;
                    break;
                // An inactive action, or any unlisted status, ends the command with success.
                case ActionStatus.Inactive:
                    mCommandState = eCommandState.eSuccess;
                    break;
                default:
                    mCommandState = eCommandState.eSuccess;
                    break;
            }
            return mCommandState;
        }

        /// <summary>
        /// Chooses the collision centre from the action's range center and then shows the warning
        /// regions at that centre. When there is no action, the method returns before it shows any
        /// regions.
        /// </summary>
        public virtual void DoCollideBySkill(Vector3 basePos, bool Retarget)
        {
            if (_mAction == null)
                return;

            eSkillRangeCenter center = (eSkillRangeCenter)_mAction.rangeCenter;
            switch (center)
            {
                // The self center writes the shifted centre into mTargetPositionX/Z before
                // colliding. DoPrepare can later take that position as the move destination.
                case eSkillRangeCenter.eSelf:
                    {
                        int centerOffset = _mAction.centerOffset;
                        if (centerOffset > 0)
                        {
                            basePos = basePos + mCreature.ThisTransform.forward * centerOffset * TOMETER;
                        }

                        mTargetPositionX = basePos.x;
                        mTargetPositionZ = basePos.z;

                        DoCollideSelf(-1, basePos, Retarget);
                        break;
                    }
                // The position center uses the target entity's position when it can be found. A
                // stored target position is written only when there is no handle; otherwise the
                // previously stored coordinates are kept.
                case eSkillRangeCenter.ePos:
                    {
                        if (mTargetHandle != 0)
                        {
                            Creature entity;
                            if (EntityManager.Instance.FindEntity(mTargetHandle, out entity))
                            {
                                basePos = entity.ThisTransform.position;
                            }
                        }

                        DoCollideSelf(-1, basePos, Retarget);

                        if (mTargetHandle == 0)
                        {
                            mTargetPositionX = basePos.x;
                            mTargetPositionZ = basePos.z;
                        }
                        break;
                    }
                // In retarget mode with the target center, a search runs only when there is no
                // handle yet, so an existing target is kept. Outside retarget mode, the collision
                // is centred on the target if it is found, and otherwise on basePos.
                case eSkillRangeCenter.eTarget:
                    {
                        if (Retarget)
                        {
                            if (mTargetHandle == 0)
                            {
                                DoCollideSelf(-1, basePos, true);
                            }
                        }
                        else if (mTargetHandle != 0)
                        {
                            Creature entity;
                            if (EntityManager.Instance.FindEntity(mTargetHandle, out entity))
                            {
                                basePos = entity.ThisTransform.position;
                            }

                            DoCollideSelf(-1, basePos, false);
                        }
                        else
                        {
                            DoCollideSelf(-1, basePos, false);
                        }
                        break;
                    }
                // The target-position center only records where the target stands and does not run
                // a collision.
                case eSkillRangeCenter.eTargetPos:
                    {
                        if (mTargetHandle != 0)
                        {
                            Creature entity;
                            if (EntityManager.Instance.FindEntity(mTargetHandle, out entity))
                            {
                                Vector3 targetPos = entity.ThisTransform.position;
                                mTargetPositionX = targetPos.x;
                                mTargetPositionZ = targetPos.z;
                            }
                        }
                        break;
                    }
            }

            // The regions are drawn at basePos after any shift or target substitution above, so
            // they appear where the collision was centred.
            if (_mConfig.alarmRegion == null)
                return;

            if (_mConfig.alarmRegion.Count == 1)
            {
                SkillControl.CreateAlarmRegion(_mConfig.mainAction, _mConfig.alarmRegion[0], basePos, mCreature.ThisTransform.eulerAngles.y, 2);
            }
            else
            {
                SkillControl.CreateAlarmRegion(_mConfig.alarmRegion, basePos, mCreature.ThisTransform.eulerAngles.y, 2);
            }
        }

        /// <summary>
        /// Selects the camp to search: the enemy camp for harmful skills and the friendly camp
        /// otherwise. An enemy camp of 0 only logs a warning, and the search still runs.
        /// </summary>
        private void DoCollideSelf(float centerRange, Vector3 basePos, bool CollideRetarget)
        {
            int camp = EntityDefines.GetEntityEnemyCamp(mCreature.CampValue);
            if (!_mConfig.IsHarmSkill)
            {
                camp = EntityDefines.GetEntityFriendlyCamp(mCreature.CampValue);
            }
            else if (camp == 0)
            {
                Debug.LogWarningFormat("{0} has not enemy", mCreature.Handle);
            }

            ActorEasyCollider2D collider = mCreature.mEasyCollider;
            // A positive centerRange shifts the centre forward and records it as the target
            // position. Every call in this file passes -1, so for these callers the shift is
            // skipped.
            if (centerRange > 0)
            {
                basePos = basePos + mCreature.ThisTransform.forward * centerRange;

                mTargetPositionX = basePos.x;
                mTargetPositionZ = basePos.z;

                _mNeedRetarget = false;
            }

            bool ignoreWeakness = SkillConfig.IsHarmSkill;
            bool ignoreImmortal = true;
            // targetMax from the action caps how many entries the collider puts into _mTargets.
            int maxTargets = _mAction.targetMax;

            switch ((eSkillConfigRangeType)_mAction.rangeType)
            {
                // Every shape has a retarget form that runs a circle search around basePos, takes
                // the first hit as mTargetHandle, turns to face it, and makes it the creature's
                // current target if there is none. Without retarget, _mTargets is filled with the
                // hits of the real shape.
                case eSkillConfigRangeType.RANGE_TYPE_FAN:
                    {
                        // RangeParam[0] is the fan radius, and RangeParam[1] is passed to the
                        // collider as the fan's angle parameter.
                        float maxDistance = _mAction.RangeParam[0] * TOMETER;
                        if (CollideRetarget)
                        {
                            collider.SetCircleCollider(basePos, maxDistance);
                            collider.DoCollide(ColliderType.eCircle, camp, 1, ref _mTargets, ignoreImmortal, ignoreWeakness, maxTargets);
                            if (_mTargets.Count > 0)
                            {
                                Creature target = _mTargets[0].entity;
                                Vector3 targetPoint = target.ThisTransform.position;

                                mTargetHandle = target.Handle;
                                mCreature.FaceToXZNow(targetPoint.x, targetPoint.z);

                                _mTargets.Clear();
                                if (mCreature.CurrentTarget == null)
                                {
                                    mCreature.SetCurrentTarget(target, true);
                                }
                            }
                        }
                        else
                        {
                            int angleOffset = _mAction.RangeParam[1];
                            collider.SetFanColliderForward(basePos, maxDistance, angleOffset);
                            collider.DoCollide(ColliderType.eFan, camp, 0, ref _mTargets, ignoreImmortal, ignoreWeakness, maxTargets);
                        }
                        break;
                    }
                case eSkillConfigRangeType.RANGE_TYPE_RECT:
                    {
                        float width = _mAction.RangeParam[0] * TOMETER;
                        float height = _mAction.RangeParam[1] * TOMETER;
                        if (CollideRetarget)
                        {
                            // The rectangle's search radius in retarget mode is its height
                            // (RangeParam[1]), not its width.
                            collider.SetCircleCollider(basePos, height);
                            collider.DoCollide(ColliderType.eCircle, camp, 1, ref _mTargets, ignoreImmortal, ignoreWeakness, maxTargets);
                            if (_mTargets.Count > 0)
                            {
                                Creature target = _mTargets[0].entity;
                                Vector3 targetPoint = target.ThisTransform.position;

                                mTargetHandle = target.Handle;
                                mCreature.FaceToXZNow(targetPoint.x, targetPoint.z);

                                _mTargets.Clear();
                                if (mCreature.CurrentTarget == null)
                                {
                                    mCreature.SetCurrentTarget(target, true);
                                }
                            }
                        }
                        else
                        {
                            collider.SetRectangleForward(basePos, height, width);

                            collider.DoCollide(ColliderType.eRect, camp, 0, ref _mTargets, ignoreImmortal, ignoreWeakness, maxTargets);
                        }
                        break;
                    }
                case eSkillConfigRangeType.RANGE_TYPE_CIRCLE:
                    {
                        float R = _mAction.RangeParam[0] * TOMETER;
                        if (CollideRetarget)
                        {
                            collider.SetCircleCollider(basePos, R);
                            collider.DoCollide(ColliderType.eCircle, camp, 0, ref _mTargets, ignoreImmortal, ignoreWeakness, maxTargets);
                            if (_mTargets.Count > 0)
                            {
                                Creature target = _mTargets[0].entity;
                                Vector3 targetPoint = target.ThisTransform.position;

                                mTargetHandle = target.Handle;
                                mCreature.FaceToXZNow(targetPoint.x, targetPoint.z);

                                _mTargets.Clear();
                                if (mCreature.CurrentTarget == null)
                                {
                                    mCreature.SetCurrentTarget(target, true);
                                }
                            }
                        }
                        else
                        {
                            collider.SetCircleCollider(basePos, R);
                            collider.DoCollide(ColliderType.eCircle, camp, 0, ref _mTargets, ignoreImmortal, ignoreWeakness, maxTargets);
                        }
                        break;
                    }
                // The single-target type only searches, using the action's distance as the radius.
                // Outside retarget mode it leaves _mTargets untouched.
                case eSkillConfigRangeType.RANGE_TYPE_TARGET_SINGLE:
                    {
                        if (CollideRetarget)
                        {
                            float maxDistance = _mAction.distance * TOMETER;
                            collider.SetCircleCollider(basePos, maxDistance);
                            collider.DoCollide(ColliderType.eCircle, camp, 1, ref _mTargets, ignoreImmortal, ignoreWeakness, maxTargets);
                            if (_mTargets.Count > 0)
                            {
                                Creature target = _mTargets[0].entity;
                                Vector3 targetPoint = target.ThisTransform.position;

                                mTargetHandle = target.Handle;
                                mCreature.FaceToXZNow(targetPoint.x, targetPoint.z);

                                _mTargets.Clear();
                                if (mCreature.CurrentTarget == null)
                                {
                                    mCreature.SetCurrentTarget(target, true);
                                }
                            }
                        }
                        break;
                    }
                case eSkillConfigRangeType.RANGE_TYPE_SELF_SINGLE:
                    {
                        break;
                    }
                // This type records the target's current XZ position when the handle resolves, and
                // otherwise keeps the stored target position.
                case eSkillConfigRangeType.RANGE_TYPE_TARGET_POS:
                    {
                        if (mTargetHandle != 0)
                        {
                            Creature entity;
                            if (EntityManager.Instance.FindEntity(mTargetHandle, out entity))
                            {
                                mTargetPositionX = entity.ThisTransform.position.x;
                                mTargetPositionZ = entity.ThisTransform.position.z;
                            }
                        }
                        break;
                    }
                case eSkillConfigRangeType.RANGE_TYPE_TEAM:
                    {
                        break;
                    }
            }
        }
        public override void PlayMainEffect(int paramID)
        {
            // do nothing
        }

        /// <summary>
        /// A positive charge time always yields a PlayerSkillCharged with IsClient set to false.
        /// Otherwise, the config's result type selects a timed command for channelled skills or a
        /// plain command for every other type.
        /// </summary>
        public static CastSkillCommand CreateSkillCommad(int SkillID, float chargeTime)
        {
            skillconfig config = UnityCommon.Singleton<SkillModel>.Instance().GetSkill(SkillID, true);
            CastSkillCommand newCommand = null;
            if (chargeTime > 0)
            {
                newCommand = PlayerSkillCharged.Create();
                newCommand.IsClient = false;
            }
            else
            {
                switch (config.skillResultType)
                {
                    case eSkillResultType.channelskill:
                        newCommand = CastSkillWithTimeCommand.Create();
                        break;
                    default:
                        newCommand = Create();
                        break;
                }
            }
            return newCommand;
        }

        /// <summary>
        /// On the first call with a positive duration, the end time becomes now + duration + 0.5.
        /// For example, at a time of 5.0 with a duration of 2 it becomes 7.5. The duration is then
        /// set to -1 so this runs only once. Player entities also broadcast the duration.
        /// </summary>
        public eCommandState UpdateChannel()
        {
            if (mChannelDuration > 0)
            {
                if (mCreature.IsEntityOf(eEntityType.Player))
                {
                    MsgDispatcher.SendMessage(GlobalEventType.CHANNELING_SKILL, mSkillID, mChannelDuration);
                }
                mChannelEndTime = Time.unscaledTime + mChannelDuration + 0.5f;
                mChannelDuration = -1;
            }
            else if (mChannelEndTime > 0 && Time.unscaledTime - mChannelEndTime > 0)
            {
                mActionManager.SetSharedVariable((int)eSharedVariableType.eSV_ChannelFinish, true);
                mChannelEndTime = -1;
                return eCommandState.eSuccess;
            }

            // With a behaviorid of 0, the command keeps running until the channel end above
            // reports success.
            if (_mConfig.behaviorid == 0)
            {
                return eCommandState.eRunning;
            }

            return OnBehaviorUpdate();
        }


        /// <summary>
        /// Charge skills get a PlayerSkillCharged command that carries the given client flag. Every
        /// other skill gets a PlayerSkillCommand.
        /// </summary>
        public static CastSkillCommand CreatePlayerSkillCommad(int SkillID, bool isClient = true)
        {
            skillconfig config = UnityCommon.Singleton<SkillModel>.Instance().GetSkill(SkillID, true);
            CastSkillCommand newCommand = null;
            if (config.IsChargeSkill())
            {
                newCommand = PlayerSkillCharged.Create();
                newCommand.IsClient = isClient;
            }
            else
            {
                newCommand = PlayerSkillCommand.Create();
            }
            return newCommand;
        }

        /// <summary>
        /// A stiff interrupt sets the Stiff variable. A channel interrupt sets ChannelFinish only
        /// while the command is channelled. Whatever the parameter, the state becomes eInterrupt.
        /// </summary>
        public void HandleInterrupt(int id, int param)
        {
            if (param == (int)eSkillInterruptRet.SIRT_STIFF)
            {
                mActionManager.SetSharedVariable((int)eSharedVariableType.eSV_Stiff, true);
            }
            else if (param == (int)eSkillInterruptRet.SIRT_CHANNEL)
            {
                // 吟唱打断
                if (mIsChannel)
                {
                    mActionManager.SetSharedVariable((int)eSharedVariableType.eSV_ChannelFinish, true);
                }
            }
            mCommandState = eCommandState.eInterrupt;
        }

        /// <summary>
        /// Reacts only to messages whose ID matches this skill. eChargeCast forces the action to
        /// finish. eStopCast sets Stiff for a param of 0 and ChannelFinish for a param of 1, and
        /// ignores other values. The method returns true in every case.
        /// </summary>
        public override bool SendMessage(eCommandMessage message, eCommandType type, int id, int param)
        {
            if (message == eCommandMessage.eChargeCast)
            {
                if (mSkillID == id)
                {
                    mActionManager.SetSharedVariable((int)eSharedVariableType.eSV_ForceFinish, true);
                }
            }
            else if (message == eCommandMessage.eStopCast)
            {
                if (mSkillID == id)
                {
                    if (param == 0)
                    {
                        mActionManager.SetSharedVariable((int)eSharedVariableType.eSV_Stiff, true);
                    }
                    else if (param == 1)
                    {
                        mActionManager.SetSharedVariable((int)eSharedVariableType.eSV_ChannelFinish, true);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// When mTargetPositionX is above 0, the rush heads for the stored target position instead
        /// of the given direction. Only x and z are replaced, and y keeps its incoming value before
        /// normalizing.
        /// </summary>
        public virtual void DoParseRush(Vector3 forward, float moveDis)
        {
            Vector3 targetPos;
            Vector3 curPos = mCreature.ThisTransform.position;
            if (mTargetPositionX > 0)
            {
                forward.x = mTargetPositionX - curPos.x;
                forward.z = mTargetPositionZ - curPos.z;
                forward = forward.normalized;
            }

            // If the grid path fails, _mMovePositionX/Z and _mIsMoving keep their earlier values.
            if (MapHelper.GridPathOnDirection(curPos, forward, moveDis, out targetPos))
            {
                float movePositionX = targetPos.x;
                float movePositionZ = targetPos.z;

                _mMovePositionX = movePositionX;
                _mMovePositionZ = movePositionZ;
                _mIsMoving = true;
            }

            // The cast origin is moved to the ground at the destination whenever _mIsMoving is
            // true, including when the flag was set before this call.
            if (_mIsMoving)
            {
                float height = curPos.y;
                GridMap.Instance.DetectGround(_mMovePositionX, _mMovePositionZ, ref height);
                castPos = new Vector3(_mMovePositionX, height, _mMovePositionZ);
            }
        }
    }
}
