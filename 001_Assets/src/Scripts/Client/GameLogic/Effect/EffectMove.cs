/*
 * Moves spawned effect objects in one of three ways: along a configured ballistic path, toward a
 * traced creature, or pinned to a creature. EffectMoveCreator picks the movement type, either from
 * an int parameter list or from a ballistics config looked up by name in EffectBallisticsManager.
 * It adds the component through AddAttachMovement and feeds it positions, speed, group index and
 * target, in that order. EffectMovePath turns a config path into world points in Accept, tweens
 * along them with DOTween in Run, and can switch to per-frame homing in Update.
 * EffectMovePathAttach follows a creature every LateUpdate, either snapping to it or damping
 * toward it. Each movement finishes through EndOfAction, which stops the component and either
 * invokes a callback or destroys the effect.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameLogic;
using Common;
using UnityCommon;
using UnityEngine;

namespace GameEffects
{
    /// <summary>
    /// Shared state for effect movements: speed, target, step and end callbacks, plus the common
    /// homing and ending logic. Most virtual members here do nothing and are meant to be
    /// overridden.
    /// </summary>
    public class EffectMoveBase : GameComponent
    {
        /// <summary>
        /// Receives the world position at which the movement ended.
        /// </summary>
        public delegate void OnCollision(Vector3 pos);
        [AdvancedInspector.Descriptor(Name="速度")]
        public float Speed = 1f;
        [System.NonSerialized, AdvancedInspector.InspectAttribute]
        public EffectBallisticsConfig mConfig;
        [System.NonSerialized, AdvancedInspector.InspectAttribute]
        public EffectBallisticsPath mPathConfig;
        [HideInInspector]
        public Vector3 mDir = Vector3.zero;
        /// <summary>
        /// Weak pointer to the creature being followed or homed on. It is set through SetTracing
        /// and cleared in DisableGameComponent.
        /// </summary>
        public CreaturePtr mTarget;
        [AdvancedInspector.InspectAttribute]
        protected MoveStep mStep = MoveStep.eNone;
        [AdvancedInspector.Descriptor(Name="是否支持旋转"), SerializeField]
        protected bool IsRotated = false;

        protected bool IsOnCollided = false;   // 是否碰撞
        // 轨迹移动位置记录
        protected Vector3 LastPosition = Vector3.zero;

        [HideInInspector]
        protected OnCollision _mOnCollision;   // 碰撞回调
        [HideInInspector]
        protected OnCollision _mOnTimeout;     // 移动结束回调

        // 默认目标
        protected Vector3 Toward = Vector3.zero;
        /// <summary>
        /// Cached in AwakeGameComponent; the methods below that use it assume that method has
        /// already run.
        /// </summary>
        protected Transform mThisTransform;
        /// <summary>
        /// Homing destination. While the target is valid it is refreshed every frame; otherwise the
        /// last known point is kept.
        /// </summary>
        protected Vector3 mTracePosition = Vector3.zero;

        public bool SupportRotation
        {
            get { return IsRotated; }
            set { IsRotated = value; }
        }

        /// <summary>
        /// Tells callers whether this movement ends by hitting something. The base type reports
        /// false.
        /// </summary>
        public virtual bool HasCollisionEvent
        {
            get { return false; }
        }

        [HideInInspector]
        public OnCollision onCollision
        {
            get { return _mOnCollision; }
            set { _mOnCollision = value; }
        }

        [HideInInspector]
        public OnCollision onTimeout
        {
            get { return _mOnTimeout; }
            set { _mOnTimeout = value; }
        }

        /// <summary>
        /// EffectMoveCreator only passes the target to SetTracing when this is true.
        /// </summary>
        public virtual bool IsTracing
        {
            get { return false; }
        }

        public virtual EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMoveBase; }
        }

        public virtual bool HasTimeoutEvent
        {
            get { return true; }
        }

        public virtual void Awake()
        {
        }

        // 公共接口

        public virtual void SetParams(List<int> args)
        {
        }

        // 移动目标
        public virtual void SetTracing(CreaturePtr t)
        {
            // An invalid pointer leaves any earlier mTarget and mTracePosition untouched.
            if (!CreaturePtr.IsValid(t))
            {
                // tracing nothing
                return;
            }

            mTarget = t;
            Creature c = mTarget.Object;
            // Without a collider, mTracePosition keeps whatever value it already had.
            if (c.ThisCollider != null)
            {
                // 以碰撞体内的中心为默认目标
                mTracePosition = c.GetHitMassCenter();
            }
        }

        public virtual void SetPositions(Vector3 StartPoint, Vector3 EndPoint)
        {

        }

        // 组
        public virtual void AcceptGroup(int index, int count)
        {

        }

        [HideInInspector]
        public virtual void Run()
        {

        }

        public virtual void Stop()
        {
            // Setting eNone makes Update idle. Disabling the component also stops Unity from
            // calling Update and LateUpdate, and it triggers OnDisable, which kills tweens.
            mStep = MoveStep.eNone;
            enabled = false;
        }


        protected virtual void OnDestroy()
        {
            // Kills tweens on this transform so an in-flight tween's OnComplete cannot run after
            // the object is gone.
            mThisTransform.DOKill();
        }

        protected virtual void OnDisable()
        {
            mThisTransform.DOKill();
        }

        /// <summary>
        /// Faces the direction of travel, using the position change since the last call. With zero
        /// movement the rotation is left alone, since LookRotation needs a non-zero direction.
        /// Example: last position (0,0,0), current (0,0,2) gives a forward of +z.
        /// </summary>
        public virtual void UpdateRotation()
        {
            if (IsRotated)
            {
                mDir = mThisTransform.position - LastPosition;
                var dir = mDir.normalized;
                if (mDir != Vector3.zero)
                {
                    mThisTransform.rotation = Quaternion.LookRotation(dir);
                }
                LastPosition = mThisTransform.position;
            }
        }

        /// <summary>
        /// One homing step of at most Speed * deltaTime units, e.g. Speed 10 at 0.02 s moves 0.2
        /// units. With a valid target that has a collider, it ends once inside the target's hit
        /// radius. Otherwise it heads for the last known point and ends within 1 unit.
        /// </summary>
        public void UpdateTrace()
        {
            Creature target = mTarget.Object;
            if (mTarget.IsVaild && target.ThisCollider != null)
            {
                mTracePosition = target.GetHitMassCenter();
                // 朝着物体移动
                mThisTransform.position = Vector3.MoveTowards(mThisTransform.position, mTracePosition, Speed * Time.deltaTime);
                // 碰上指定选择敌人的胶囊体
                if (target.InHitMassRadius((mTracePosition - mThisTransform.position).magnitude))
                {
                    EndOfAction(mThisTransform.position);
                }
            }
            else
            {
                // 朝着物体移动
                mThisTransform.position = Vector3.MoveTowards(mThisTransform.position, mTracePosition, Speed * Time.deltaTime);
                if ((mTracePosition - mThisTransform.position).magnitude < 1f)
                {
                    EndOfAction(mThisTransform.position);
                }
            }
        }

        /// <summary>
        /// Stop runs first, so a callback that restarts the movement through RunInit is not
        /// switched off afterwards. The timeout flag picks which callback to try, and the other
        /// callback is never consulted.
        /// </summary>
        public void EndOfAction(Vector3 pos, bool timeout = false)
        {
            Stop();
            bool bInvoked = false;
            if (timeout)
            {
                if (onTimeout != null)
                {
                    bInvoked = true;
                    onTimeout.Invoke(pos);
                }
            }
            else
            {
                if (onCollision != null)
                {
                    bInvoked = true;
                    onCollision.Invoke(pos);
                }
            }
            // When the selected callback is null, the effect destroys itself through an
            // EffectObject component, if there is one.
            if (!bInvoked)
            {
                var obj = GetComponent<EffectObject>();
                if (obj != null)
                {
                    obj.DestroyEffect();
                }
            }
        }

        // 重置状态
        public virtual void RunInit()
        {
            // Prepares a fresh run: back to the tween step and enabled again.
            mStep = MoveStep.eTween;
            IsOnCollided = false;
            enabled = true;
            // Removes a tween left from an earlier run, so two tweens never drive the transform at
            // once.
            transform.DOKill();
        }

        void DrawGizmos(bool selected)
        {
            // 显示为一个小图标
            Gizmos.DrawIcon(transform.position, "dot.png");
        }


        /// <summary>
        /// DisableGameComponent nulls the callbacks, so enabling restores the defaults. Custom
        /// callbacks must be assigned after this call.
        /// </summary>
        public override void EnableGameComponent()
        {
            RegDefaultEndOfAction();
        }

        void RegDefaultEndOfAction()
        {
            onTimeout = DefaultEndOfAction;
            onCollision = DefaultEndOfAction;
        }

        // 默认移动到尽头回调
        void DefaultEndOfAction(Vector3 pos)
        {
            // Default end: destroys the effect through the EffectObjectBase on the same
            // GameObject.
            GetComponent<EffectObjectBase>().DestroyEffect();
        }

        // 按照物件调用
        public override void AwakeGameComponent()
        {
            mThisTransform = transform;
            RegDefaultEndOfAction();
        }

        /// <summary>
        /// Clears the target and callbacks. A later EndOfAction then falls back to the
        /// component-based destroy.
        /// </summary>
        public override void DisableGameComponent()
        {
            enabled =  false;
            mTarget = null;
            onTimeout = null;
            onCollision = null;
        }

        // 使用配置(BallisticsEditor设置配置)，首次加载
        public virtual void Accept(EffectBallisticsConfig config, int index)
        {
            // The base version copies only the chosen path's rotation flag. Unlike the overrides,
            // it does not remap an out-of-range index.
            SupportRotation = config.Paths[index].IsRotated;
        }
    }

    /// <summary>
    /// Factories that add a movement component to an effect object and configure it.
    /// </summary>
    public static class EffectMoveCreator
    {
        // 创建特效移动
        public static EffectMoveBase Create(EffectObjectBase obj, List<int> param, Vector3 srcPos, Vector3 endPos, Creature Target , int groupIndex, int groupCount, float speed)
        {
            // Builds a movement from an int list: param[0] is the EffectMoveType, and the list
            // must not be empty. The setup order is SetParams, SetPositions, speed, group and then
            // tracing. It returns null when AddAttachMovement yields no component.
            EffectMoveBase action = null;
            EffectMoveType type = (EffectMoveType)param[0];
            // Without a target, the two tracing path types fall back to their non-tracing
            // versions. Every other type is kept unchanged.
            if (Target == null)
            {
                // 追踪型 => 直线型
                switch(type)
                {
                    case EffectMoveType.eEffectMove2PointsPathTrace:
                        type = EffectMoveType.eEffectMove2PointsPath;
                        break;
                    case EffectMoveType.eEffectMove3PointsPathTrace:
                        type = EffectMoveType.eEffectMove3PointsPath;
                        break;
                }
            }
            action = obj.AddAttachMovement(type);
            if (action == null)
            {
                return null;
            }
            action.SetParams(param);

            action.SetPositions(srcPos, endPos);

            if (speed > 0)
                action.Speed = speed;
            // Group spreading only applies when more than one effect is launched.
            if(groupCount > 1)
            {
                action.AcceptGroup(groupIndex, groupCount);
            }
            // The target is only passed to component types that report IsTracing at this point.
            if (action.IsTracing && Target != null)
            {
                action.SetTracing(Target.ThisWeakPtr);
            }
            return action;
        }

        // 创建特效
        public static EffectMoveBase Create(EffectObjectBase obj, ConfigData.skillaction action, Vector3 srcPos, Vector3 endPos, CreaturePtr SrcPtr, CreaturePtr TargetPtr, int groupIndex, int groupCount, float speed)
        {
            // Builds a movement from a skill action. One of the action's ballistics names is
            // picked at random, since Random.Range with ints excludes the upper bound. The name is
            // then resolved to a config, and the config's PathType selects attach, line or path
            // movement.
            EffectMoveBase moveAction = null;
            EffectBallisticsConfig config = null;
            // 随机抽取一个弹道
            string ballistics = action.ballistics[Random.Range(0, action.ballistics.Count)];
            // An unknown name logs an error and produces no movement.
            if (!Singleton<EffectBallisticsManager>.Instance().BallisticsDict.TryGetValue(ballistics, out config))
            {
                Debug.LogErrorFormat("unable to find EffectBallisticsConfig {0}", ballistics);
                return null;
            }
            // 跟随模式 默认应该有满足specialCase 。不需要动态设定。xml里面就已经设定
            if (config.PathType == ePathType.Attach)
            {
                moveAction = obj.AddAttachMovement(EffectMoveType.eEffectMovePathAttach);
                // 一定要有，否则用不了
                if (moveAction == null)
                {
                    return null;
                }
                // The attach movement gets its target before Accept; LateUpdate relies on that
                // target to follow anything.
                moveAction.SetTracing(TargetPtr);
                moveAction.Accept(config, groupIndex);
            }
            // 线框使用线框渲染
            else if (config.PathType == ePathType.Line)
            {
                // Line movement takes both endpoints, then the target and source creatures through
                // SetParing.
                EffectMoveLineRenderer lineMove = obj.AddAttachMovement(EffectMoveType.eEffectMoveLineRenderer) as EffectMoveLineRenderer;
                lineMove.SetPositions(srcPos, endPos);
                lineMove.SetParing(TargetPtr, SrcPtr);
                moveAction = lineMove;
            }
            else
            {
                // 移动速度默认值从xml中取出
                if (speed == 0)
                    speed = action.ballistics_speed;

                var pathAction = obj.AddAttachMovement(EffectMoveType.eEffectMovePath) as EffectMovePath;
                // The object cast makes this a plain reference check, bypassing any == defined on
                // CreaturePtr.
                if ((object)TargetPtr != null)
                {
                    pathAction.SetTracing(TargetPtr);
                    pathAction.SetPositions(srcPos, endPos);
                }
                else
                {
                    // With no pointer, the path is set up without a homing target.
                    pathAction.SetTracing(null);
                    pathAction.SetPositions(srcPos, endPos);
                }
                // Speed and positions must be set before Accept, because Accept builds the world
                // path from mStartPosition and mEndPosition. The movement only starts when Run is
                // called.
                pathAction.Speed = speed;
                pathAction.Accept(config, groupIndex);
                moveAction = pathAction;
            }
            return moveAction;
        }

        /// <summary>
        /// Attaches a creature-following movement using a ballistics config looked up by name. The
        /// index is handled the same way as in EffectMovePathAttach.Accept.
        /// </summary>
        public static EffectMoveBase CreateAttach(EffectObjectBase obj, Creature creature, string name, int index)
        {
            EffectBallisticsConfig config = null;
            if (!Singleton<EffectBallisticsManager>.Instance().BallisticsDict.TryGetValue(name, out config))
            {
                Debug.LogErrorFormat("unable to find EffectBallisticsConfig {0}", name);
                return null;
            }
            EffectMoveBase moveAction = obj.AddAttachMovement(EffectMoveType.eEffectMovePathAttach);
            if (moveAction == null)
            {
                return null;
            }
            moveAction.SetTracing(creature.ThisWeakPtr);
            moveAction.Accept(config, index);
            return moveAction;
        }
    }

    /// <summary>
    /// Tweens along a configured path. When it has a target, it switches to per-frame homing after
    /// a set share of the trip.
    /// </summary>
    public class EffectMovePath : EffectMoveBase
    {
        /// <summary>
        /// World-space path points, computed in Accept.
        /// </summary>
        public Vector3[] mPath;
        public DG.Tweening.PathType mPathType = PathType.Linear;
        public DG.Tweening.Ease mEaseFunc = Ease.Linear;
        /// <summary>
        /// Share of the straight start-to-end distance that is travelled before homing begins; Run
        /// replaces values of 0 or less with 0.5.
        /// </summary>
        public float mTraceT;
        public Vector3 mStartPosition;
        public Vector3 mEndPosition;
        public Vector3 mForward;
        /// <summary>
        /// Seconds of tweening before homing begins, computed in Run.
        /// </summary>
        public float mRealTraceT;
        public bool mTracing = false;
        /// <summary>
        /// Time since Run, counted only while tracing.
        /// </summary>
        float mTimePassed = 0; 

        /// <summary>
        /// A homing path ends by hitting its target, so it reports collision. A plain path ends by
        /// reaching its end point, which counts as a timeout.
        /// </summary>
        public override bool HasCollisionEvent
        {
            get { return mTracing; }
        }

        public override bool IsTracing
        {
            get { return mTracing; }
        }

        public override EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMovePath; }
        }

        public void Initialize(int count)
        {

        }

        public override void SetPositions(Vector3 StartPoint, Vector3 EndPoint)
        {
            // Only stores the endpoints. It must be called before Accept, which reads them.
            mStartPosition = StartPoint;
            mEndPosition = EndPoint;
        }

        // 移动目标
        public override void SetTracing(CreaturePtr t)
        {
            // An invalid pointer switches tracing off. Unlike the base version, this one reads the
            // hit mass center without checking for a collider.
            if (!CreaturePtr.IsValid(t))
            {
                // tracing nothing
                mTracing = false;
                return;
            }

            mTarget = t;
            Creature c = mTarget.Object;
            mTracePosition = c.GetHitMassCenter();
            mTracing = true;
        }

        // 使用配置(BallisticsEditor设置配置)，首次加载
        public override void Accept(EffectBallisticsConfig config, int index)
        {
            // An out-of-range index picks a random path. Example: with 5 paths, index 7 becomes a
            // random value from 0 to 4.
            if (index >= config.Paths.Length)
            {
                // 特殊情况
                index = Random.Range(0, config.Paths.Length);
            }

            EffectBallisticsPath path = config.Paths[index];
            int nPointCount = path.Points.Length;

            mConfig = config;
            mPathConfig = path;
            // The array is reused when the point count has not changed.
            if (mPath == null)
            {
                mPath = new Vector3[nPointCount];
            }
            else if (mPath.Length != nPointCount)
            {
                mPath = new Vector3[nPointCount];
            }

            // Forward is flattened to the horizontal plane. Example: start (0,0,0) and end (3,4,0)
            // give (0.6,0.8,0), which becomes (0.6,0,0) and then (1,0,0).
            mForward = (mEndPosition - mStartPosition).normalized;
            mForward.y = 0f;
            mForward = mForward.normalized;
            // Rotates the configured point offsets, which are relative to the forward direction,
            // into world space.
            var rot = Quaternion.LookRotation(mForward);

            // 原始轨迹
            mPath[0] = mStartPosition + rot * path.Points[0];
            int ktmp = mPath.Length - 1;
            for (int i = 1; i < mPath.Length - 1; i++)
            {
                mPath[i] = Vector3.Lerp(mStartPosition, mEndPosition, path.Weights[i]) + rot * path.Points[i];
            }
            mPath[ktmp] = mEndPosition + rot * path.Points[ktmp];

            // 设置是否支持旋转
            IsRotated = path.IsRotated;
            // Only stores ease, path type and TraceT; the tween itself starts in Run.
            RunMoveAction(path.EaseFunc, path.PathType, path.TraceT);
        }

        public override void RunInit()
        {
            mStep = MoveStep.eTween;
            IsOnCollided = false;
            enabled = true;
            mThisTransform.DOKill();
        }

        public void RunMoveAction(Ease EaseFunc, PathType PathType, float TraceT)
        {
            mEaseFunc = EaseFunc;
            mPathType = PathType;
            mTraceT = TraceT;
        }

        /// <summary>
        /// Snaps to the first point and moves straight to the last one. Being speed-based, the
        /// duration is distance divided by Speed, e.g. 20 units at Speed 10 takes 2 s.
        /// </summary>
        void TweenTwoPoints()
        {
            mThisTransform.transform.position = mPath[0];
            LastPosition = mPath[0];
            mThisTransform.DOMove(mPath[mPath.Length - 1], Speed).SetSpeedBased(true).SetEase(mEaseFunc).OnComplete(TweenComplete);
        }

        /// <summary>
        /// Same as above, but passes through every point using mPathType.
        /// </summary>
        void TweenPathPoints()
        {
            mThisTransform.transform.position = mPath[0];
            LastPosition = mPath[0];
            mThisTransform.DOPath(mPath, Speed, mPathType).SetSpeedBased(true).SetEase(mEaseFunc).OnComplete(TweenComplete);
        }

        public override void Run()
        {
            RunInit();
            // 角度问题
            mThisTransform.eulerAngles = Vector3.zero;
            if (mPath.Length == 2)
            {
                TweenTwoPoints();
            }
            else
            {
                // Paths with a straight span shorter than ZMinLength skip their middle points.
                // Example: ZMinLength 5 and endpoints 3 units apart give a straight two-point
                // move.
                if ((mPath[mPath.Length - 1] - mPath[0]).magnitude < mConfig.ZMinLength)
                {
                    TweenTwoPoints();
                }
                else
                {
                    TweenPathPoints();
                }
            }

            if (mTracing)
            {
                if (mTraceT <= 0)
                {
                    mTraceT = 0.5f;
                }
                mTimePassed = 0;
                // Turns the homing share into seconds using the straight first-to-last distance,
                // not the curve length. Example: 20 units, TraceT 0.5 and Speed 10 give 1 s, after
                // which Update kills the tween and starts homing.
                mRealTraceT = (mPath[mPath.Length - 1] - mPath[0]).magnitude * mTraceT / Speed;
            }
        }

        void TweenComplete()
        {
            // A plain path that reaches its end reports a timeout; a tracing path whose tween
            // finishes reports a collision.
            EndOfAction(mThisTransform.position, !mTracing);
        }

        public void PathUpdateRotation()
        {
            if (IsRotated)
            {
                mDir = mThisTransform.position - LastPosition;
                var dir = mDir.normalized;
                if (mDir != Vector3.zero)
                {
                    mThisTransform.rotation = Quaternion.LookRotation(dir);
                }
                LastPosition = mThisTransform.position;
            }
        }

        /// <summary>
        /// Homing step used in the eTrace state. Its end is always reported as a collision.
        /// </summary>
        public void PathUpdateTrace()
        {
            Creature target = mTarget.Object;
            if (mTarget.IsVaild && target.ThisCollider != null)
            {
                mTracePosition = target.GetHitMassCenter();
                // 朝着物体移动
                mThisTransform.position = Vector3.MoveTowards(mThisTransform.position, mTracePosition, Speed * Time.deltaTime);
                if (target.InHitMassRadius((mTracePosition - mThisTransform.position).magnitude))
                {
                    EndOfAction(mThisTransform.position);
                }
            }
            else
            {
                // 朝着物体移动
                mThisTransform.position = Vector3.MoveTowards(mThisTransform.position, mTracePosition, Speed * Time.deltaTime);
                if ((mTracePosition - mThisTransform.position).magnitude < 1f)
                {
                    EndOfAction(mThisTransform.position);
                }
            }
        }

        void Update()
        {
            // In eTween, DOTween moves the object and this only turns it and counts time. Once
            // mRealTraceT is passed, the tween is killed so it does not fight MoveTowards and its
            // OnComplete never fires. In eTrace the object homes every frame.
            switch (mStep)
            {
                case MoveStep.eNone:
                    break;
                case MoveStep.eTween:
                    UpdateRotation();
                    if (mTracing)
                    {
                        mTimePassed += Time.deltaTime;
                        if(mTimePassed > mRealTraceT)
                        {
                            mStep = MoveStep.eTrace;
                            mThisTransform.DOKill();
                        }
                    }
                    break;
                case MoveStep.eTrace:
                    // 追踪中
                    PathUpdateRotation();
                    PathUpdateTrace();
                    break;
            }
        }

        /// <summary>
        /// Draws a cube at each computed path point. mPath must already be filled by Accept.
        /// </summary>
        public void OnDrawGizmosSelected()
        {
            // Highlight this object when selected only
            for (int i = 0; i < mPath.Length; i++)
            {
                Gizmos.DrawCube(mPath[i], Vector3.one);
            }
        }
    }

    /// <summary>
    /// Keeps the effect on a creature at a fixed offset, either snapping to it or damping toward
    /// it. It ends as a timeout once the target is gone.
    /// </summary>
    public class EffectMovePathAttach : EffectMoveBase
    {
        /// <summary>
        /// Chosen in Accept from the path's ease and the config's two delay values.
        /// </summary>
        public enum eAttachType
        {
            eBase,
            eDampAll,
            eDampTranslate,
            eDampRotation,
        }

        /// <summary>
        /// Taken from the path's first point. In rotated modes it is applied in the target's local
        /// frame.
        /// </summary>
        public Vector3 mOffset;
        /// <summary>
        /// Velocity state that SmoothDamp carries between frames. Accept resets it for damped
        /// setups.
        /// </summary>
        public Vector3 mDampVelcity;
        public eAttachType AttachType = eAttachType.eBase;

        public override EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMovePathAttach; }
        }

        public override bool IsTracing
        {
            get
            {
                return true;
            }
        }

        public override bool HasCollisionEvent
        {
            get { return true; }
        }

        // y间距跟随时间
        float translationDelay
        {
            // ZMaxLength is used as the SmoothDamp smoothing time.
            get { return mConfig.ZMaxLength; }
        }

        // xz角度跟随时间
        float rotationDelay
        {
            // ZMinLength is used as the RotateTowards rate in degrees per second.
            get { return mConfig.ZMinLength; }
        }

        public override void Run()
        {
            // Temporarily sets ZMaxLength to 0 so the first LateUpdate's SmoothDamp lands on the
            // target almost at once. The value is restored straight after; rotation damping is not
            // affected.
            RunInit();
            var oldValue = mConfig.ZMaxLength;
            mConfig.ZMaxLength = 0f;
            LateUpdate();
            mConfig.ZMaxLength = oldValue;
        }

        // 跟随类型不需要坐标信息
        public override void SetParams(List<int> args)
        {
            // args[1] nonzero turns on rotation following, so args needs at least two entries.
            IsRotated = args[1] != 0;
        }

        // 跟随类型不需要坐标信息
        public override void SetPositions(Vector3 StartPoint, Vector3 EndPoint)
        {

        }

        /// <summary>
        /// Runs in LateUpdate so it reads the creature's position after that frame's Update moves.
        /// A null or invalid target ends the movement as a timeout.
        /// </summary>
        private void LateUpdate()
        {
            if ((object)mTarget == null)
            {
                EndOfAction(transform.position, true);
                return;
            }

            if (mTarget.IsVaild)
            { 
                var obj = mTarget.Object;
                switch(AttachType)
                {
                    // Snaps to the target. With rotation on, it also copies the target's rotation
                    // and turns the offset with it.
                    case eAttachType.eBase:
                        // 直接定位
                        if (IsRotated)
                        {
                            var target = obj.ThisTransform;
                            transform.rotation = target.rotation;
                            transform.position = target.position + target.rotation * mOffset;
                        }
                        else
                        {
                            transform.position = obj.ThisTransform.position + mOffset;
                        }
                        break;
                    // Damps both position and rotation. Rotation turns by at most rotationDelay *
                    // deltaTime degrees per frame, e.g. 180 at 0.02 s is 3.6 degrees.
                    case eAttachType.eDampAll:
                        // 阻尼运动
                        if (IsRotated)
                        {
                            var target = obj.ThisTransform;
                            transform.rotation = Quaternion.RotateTowards(transform.rotation, target.rotation, Time.deltaTime * rotationDelay);
                            var pos = target.position + target.rotation * mOffset;
                            transform.position = Vector3.SmoothDamp(transform.position, pos, ref mDampVelcity, translationDelay);
                        }
                        else
                        {
                            var pos = obj.ThisTransform.position + mOffset;
                            transform.position = Vector3.SmoothDamp(transform.position, pos, ref mDampVelcity, translationDelay);
                        }
                        break;
                    // Rotation is copied directly; only the position is damped.
                    case eAttachType.eDampTranslate:
                        // 阻尼运动
                        if (IsRotated)
                        {
                            var target = obj.ThisTransform;
                            transform.rotation = target.rotation;
                            var pos = target.position + target.rotation * mOffset;
                            transform.position = Vector3.SmoothDamp(transform.position, pos, ref mDampVelcity, translationDelay);
                        }
                        else
                        {
                            var pos = obj.ThisTransform.position + mOffset;
                            transform.position = Vector3.SmoothDamp(transform.position, pos, ref mDampVelcity, translationDelay);
                        }
                        break;
                    // Position snaps while rotation is damped. Without rotation, it behaves like
                    // eBase.
                    case eAttachType.eDampRotation:
                        // 阻尼旋转,直接定位
                        if (IsRotated)
                        {
                            var target = obj.ThisTransform;
                            transform.rotation = Quaternion.RotateTowards(transform.rotation, target.rotation, Time.deltaTime * mConfig.ZMinLength);
                            transform.position = obj.ThisTransform.position + mOffset;
                        }
                        else
                        {
                            transform.position = obj.ThisTransform.position + mOffset;
                        }
                        break;
                }
            }
            else
            {
                EndOfAction(transform.position, true);
            }
        }

        // 使用配置(BallisticsEditor设置配置)，首次加载
        public override void Accept(EffectBallisticsConfig config, int index)
        {
            // Stored first, because translationDelay and rotationDelay read it. Example: ease set,
            // ZMaxLength 0.3, ZMinLength 0 and rotation on gives eDampTranslate; Ease.Unset always
            // gives eBase.
            mConfig = config;
            if (index >= config.Paths.Length)
            {
                // 特殊情况
                index = Random.Range(0, config.Paths.Length);
            }
            // 传入的index现在为组的index
            EffectBallisticsPath path = config.Paths[index];

            SupportRotation = path.IsRotated;
            if(path.EaseFunc == Ease.Unset)
            {
                AttachType = eAttachType.eBase;

                mOffset = path.Points[0];
            }
            else
            {
                mOffset = path.Points[0];
                mDampVelcity = Vector3.zero;
                // 具体哪根轴阻尼?配置(z轴)
                if (translationDelay > 0)
                {
                    if(SupportRotation && rotationDelay > 0)
                    {
                        AttachType = eAttachType.eDampAll;
                    }
                    else
                    {
                        AttachType = eAttachType.eDampTranslate;
                    }
                }
                else
                {
                    if (SupportRotation && rotationDelay > 0)
                    {
                        AttachType = eAttachType.eDampRotation;
                    }
                    else
                    {
                        AttachType = eAttachType.eBase;
                    }
                }
            }
        }

        void OnDrawGizmos()
        {
            // Draws a unit ray along mDir from the effect's position.
            Gizmos.DrawRay(transform.position, (mDir).normalized);
        }
    }   
}
