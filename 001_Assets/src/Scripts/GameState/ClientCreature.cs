/*
 * Spawns a model that trails a target creature over the ground plane. Create builds a GameObject
 * and adds this component, whose Awake allocates the path object. Init then takes the target's
 * position and parent, derives the distance band from the radius, and loads the model and shadow.
 * Each frame while _follow is set, Update runs CheckState, which switches between waiting and
 * following by the horizontal x-z distance, re-plans through MoveToPosition on a timer, scales the
 * speed and calls DoMove. DoMove steps toward the waypoint held in _targetPosition and advances
 * along mPath, and StopMove clears the move flag and sets animator state 0.
 */
using ActorSystem;
using AStarPathFinder;
using ConfigData;
using DG.Tweening;
using GameCore;
using Helpers;
using UnityEngine;

namespace GameLogic
{
    public class ClientCreature : MonoBehaviour
    {
        /* AI */
        public ActorSystem.Actor _actor;                            //模型逻辑对象
        public int _modelID = 0;
        public ShadowNode mShadowNode;
        private float mShadowScale = 1f;
        public CreatureBase _target;                                // 移动目标
        public float _speed = 3;                                    // 原始速度
        private Vector2 _starPosition = Vector2.zero;               // 上一坐标点
        private Vector2 _targetPosition = Vector2.zero;             // 目标坐标点
        private bool _startMove = false;                            // 开始移动
        public float _deltaDetectTime = 0.3f;                       // 检查的时间间隔
        private float _animtorSpeed = 1.0f;
        private Transform _this_transform;                          // 关联的本地transform
        private Vector3 _nextPosition;

        /* 另外 */
        public bool _follow = false;                                // 是否跟随移动目标
        /// <summary>
        /// Init overwrites _distance, _minDistance and _maxDistance from its radius argument, so
        /// these defaults only hold for an instance that never goes through Init.
        /// </summary>
        public float _distance = 2;                                 // 目标距离
        public float _minDistance = 2.4f;                           // 最小距离
        public float _maxDistance = 2.5f;                           // 最大距离
        private float _timePass = 0;
        private Transform _targetTrans = null;
        /// <summary>
        /// This is the speed DoMove applies; while following, CheckState recomputes it from _speed
        /// on every frame.
        /// </summary>
        private float _useSpeed = 3;

        public FollowState _followState;
        public enum FollowState
        {
            stateWait,              // 暂停状态
            stateFollow,            // 跟随状态
        }

        /// <summary>
        /// MoveToPosition fills this path and DoMove walks it, so both share it. Because Awake runs
        /// during AddComponent, it exists before Init.
        /// </summary>
        private AStarPathFinder.NavMeshPathEx mPath;

        public static ClientCreature Create(int modelID, CreatureBase target, float speed, float radiu, bool follow)
        {
            var go = new GameObject("ClientCreature");
            var cc = go.AddComponent<ClientCreature>();
            cc.Init(modelID, target, speed, radiu, follow);
            return cc;
        }

        /// <summary>
        /// With radiu 2 the band is: start following beyond 2, speed up beyond 2.5, and stop once
        /// inside 1.6.
        /// </summary>
        protected void Init(int modelID, CreatureBase target, float speed, float radiu, bool follow)
        {
            _modelID = modelID;
            _target = target;
            _speed = speed;
            _minDistance = radiu;
            _distance = _minDistance * 0.8f;
            _maxDistance = _minDistance * 1.25f;
            this._useSpeed = this._speed;
            this._follow = follow;
            _this_transform = this.transform;
            // _target must be non-null here, because its cached transform is read every frame by
            // CheckState and by MoveToPosition.
            _targetTrans = this._target.transform;
            this.transform.position = _targetTrans.position;
            this.transform.SetParent(_targetTrans.parent, false);

            if (_actor == null)
            {
                _actor = this.gameObject.AddComponent<ActorSystem.Actor>();
            }
            // The load callback is registered before ChangeModel starts the load.
            _actor.SetBodyLoadCallback(OnModelLoadFinish, null);

            ChangeModel(modelID);
        }

        void Awake()
        {
            mPath = new NavMeshPathEx();
        }

        protected void OnModelLoadFinish(ActorSystem.AttachmentSlot slot, bool changeSkeleton)
        {
        }

        public void ChangeModel(int modelID)
        {
            _actor.LoadMainAsset(modelID, false);
            SetShadow(modelID);
        }

        /// <summary>
        /// A changed speed re-plans the path at once. _useSpeed is only recomputed by CheckState
        /// while the follow state is active.
        /// </summary>
        public void SetSpeed(float speed)
        {
            if (this._speed != speed)
            {
                this._speed = speed;
                MoveToPosition(_targetTrans.position);
            }
        }

        protected void SetShadow(int bodyID)
        {
            charModelInfo bodyCfg = ActorSystem.ActorModelBuilder.GetBodyConfig(bodyID);
            if (bodyCfg == null)
            {
                Debug.LogErrorFormat("unable to find body config {0}", bodyID);
                return;
            }
            mShadowScale = 1.0f;
            // The scale comes from the fourth Bounds entry of the body config. If the config is
            // missing, an error is logged and the previous shadow is left untouched.
            mShadowScale = Framework.OptionInterface.GetShadowScale(bodyCfg.Bounds[3]);

            // The shadow node is created only once and then reused by later ChangeModel calls,
            // which just rescale it.
            if (mShadowNode == null)
            {
                ShadowNode node = Framework.EntityStaticPrefabs.Instance.CreateShadowNode(0);
                if (node != null)
                {
                    node.SetupRoot(transform);
                    mShadowNode = node;
                }
            }
            mShadowNode.transform.localScale = new Vector3(mShadowScale, mShadowScale, mShadowScale);
        }

        // 检测状态转换
        private void CheckState (bool checkNow = false)
        {
            // Height is ignored, so only the x and z gap to the target counts.
            float distance = Vector2.Distance(new Vector2(_this_transform.position.x, _this_transform.position.z),
                                new Vector2(_targetTrans.position.x, _targetTrans.position.z));
            if (_followState == FollowState.stateWait)
            {
                //此处的判断是小怪的距离大于怪物配置的距离时才移动
                //外层CheckState中的距离判断是整体的距离判断，指定靠近距离为AI移动距离的0.8，所以这个结合着用可以大体的控制NPC与玩家的距离
                if (this._minDistance < distance)
                {
                    this._followState = FollowState.stateFollow;
                }
            }
            else if (_followState == FollowState.stateFollow)
            {
                //开始跟随移动时，每隔一段时间都会重新计算到达玩家的路径
                this._timePass += Time.deltaTime;
                // With the default 0.3 s, the path to the moving target is rebuilt about three
                // times a second. checkNow forces a rebuild only when the state is already
                // stateFollow.
                if (this._timePass > this._deltaDetectTime || checkNow)
                {
                    this._timePass = 0;
                    MoveToPosition(_targetTrans.position);
                }
                //根据与玩家的距离以及距离范围的判断 来调整npc的移动速度
                if (distance < this._minDistance)
                {
                    this._useSpeed = 0.85f * this._speed;
                }
                else if (distance > this._maxDistance)
                {
                    this._useSpeed = 1.55f * this._speed;
                }
                else
                {
                    this._useSpeed = this._speed;
                }

                if (_startMove)
                {
                    DoMove();
                }
                // This runs after DoMove, so the step taken in this frame still happens before the
                // creature halts.
                if (distance < this._distance)
                {
                    StopMove();
                    _followState = FollowState.stateWait;
                }
            }
        }

        public void Mount(int ID)
        {
            _actor.Mount(ID, false);
        }

        public void UnMount()
        {
            _actor.UnMount(false);
        }

        void Update()
        {
            //检测状态
            if (this._follow)
            {
                CheckState(false);
            }
        }

        public void DoMove()
        {
            // The step length depends on frame time. For example, speed 3 at 0.02 s moves 0.06
            // units along x-z toward the current waypoint.
            float fMoveNumber = _useSpeed * Time.deltaTime;
            Vector2 curpoint = new Vector2(this.transform.position.x, this.transform.position.z);
            Vector2 currPosition = Vector2.MoveTowards(curpoint, _targetPosition, fMoveNumber);
            float height = 0f;
            // Ground height is sampled at the current position, not the new one. If no ground is
            // found, the creature does not move this frame.
            if (GridMap.Instance.DetectGround(_this_transform.position.x, _this_transform.position.z, ref height))
            {
                // A squared distance of 0.0001 means within 0.01 units; the creature then snaps
                // onto the waypoint and takes the next one.
                if ((_targetPosition - currPosition).sqrMagnitude < 0.0001f)
                {
                    _this_transform.position = new Vector3(_targetPosition.x, height, _targetPosition.y);
                    Vector3 nextPosition;
                    // Here a false return is treated as a next node being available, and true ends
                    // the walk.
                    if (!mPath.MoveToNextNode(out nextPosition))
                    {
                        _targetPosition.x = nextPosition.x;
                        _targetPosition.y = nextPosition.z;
                        FaceTo(_targetPosition.x, _targetPosition.y);
                    }
                    else
                    {
                        StopMove();
                    }
                }
                else
                {
                    _this_transform.position = new Vector3(currPosition.x, height, currPosition.y);
                }
            }
        }

        void OnDestroy()
        {

        }

        public void DestroySelf()
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }

        public void EnableFollow(bool follow)
        {
            this._follow = follow;
            if (!this._follow)
            {
                StopMove();
            }
            else
            {
                this.CheckState(true);
            }
        }

        public void MoveToPosition(Vector3 endPosition)
        {
            // Tweens on the transform are killed and movement is paused before mPath is
            // overwritten, so DoMove never walks a half-replaced path.
            this._this_transform.DOKill(false);
            _startMove = false;
            bool flag = MapHelper.FindPath(this.transform.position, endPosition, mPath);
            // Only a complete path is walked. Any other status moves the creature straight to a
            // spot near the end point.
            if (mPath.Status == UnityEngine.AI.NavMeshPathStatus.PathComplete)
            {
                Vector3 nextPosition;
                if (!mPath.MoveToNextNode(out nextPosition))
                {
                    _targetPosition.x = nextPosition.x;
                    _targetPosition.y = nextPosition.z;
                    _starPosition.x = _this_transform.position.x;
                    _starPosition.y = _this_transform.position.z;

                    _actor.SetAnimator(1, _animtorSpeed, false, false);

                    FaceTo(_targetPosition.x, _targetPosition.y);

                    _startMove = true;
                }
            }
            else
            {
                Vector3 dir = (endPosition - _this_transform.position).normalized;
                float angle = Mathf.Atan2(dir.x, dir.y);
                Vector3 targetPosition;
                // The creature is placed at a grid point found from the end point along the
                // direction, at 0.8 of _minDistance. If none is found, it lands on the end point
                // itself.
                if (MapHelper.GridPathOnDirection(endPosition, dir, _minDistance * 0.8f, out targetPosition))
                {
                    _this_transform.position = targetPosition;
                }
                else
                {
                    _this_transform.position = endPosition;
                }
                // This turns toward the last waypoint that was stored, not toward endPosition.
                FaceTo(_targetPosition.x, _targetPosition.y);
                StopMove();
            }
        }

        private void StopMove()
        {
            _startMove = false;
            _actor.SetAnimator(0, _animtorSpeed, false, false);
        }

        // Helper
        private float Axis2Angle(Vector3 vec) //(x, z)
        {
            // Atan2(x, z) gives a yaw where +z is 0°. For example, (1,0,0) gives 90° and (0,0,-1)
            // gives 180°.
            float _angle = Mathf.Atan2(vec.x, vec.z);
            return _angle * Mathf.Rad2Deg;
        }

        private void FaceTo(float x, float y)
        {
            // The height difference only scales both horizontal parts equally, so it does not
            // change the angle.
            Vector3 dir = (new Vector3(x, 0, y) - _this_transform.position).normalized;
            float angle = Axis2Angle(dir);
            // The yaw is written as a local rotation, so it is measured relative to the parent
            // taken from the target in Init.
            _this_transform.localRotation = Quaternion.Euler(new Vector3(0, angle, 0));
        }
    }
}
