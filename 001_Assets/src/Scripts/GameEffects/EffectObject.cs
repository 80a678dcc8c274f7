/*
 * Runs one visual effect on top of EffectObjectBase, taking part in object pooling. A loaded asset
 * arrives through SpawnAssetFinish (pooled) or LoadAssetFinish (cloned prefab), and both then call
 * InitialLoadedAsset. That method parents the asset, applies the configured local pose, caches its
 * ParticleSystemController and Animator, and picks what happens when the particles go to sleep. It
 * then wakes the system at once or after the controller's start delay, and finally fires a
 * one-shot load callback. RequestSleep, RequestWakeup and DeleteSelf move the effect between the
 * awake, sleeping and dead states, and DeleteSelf hands the object back to its pool or destroys
 * it. Movement components are created on demand and kept for reuse.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PoolSystem;

namespace GameEffects
{
    public class EffectObject : EffectObjectBase, IPoolableMonoBehaviour<int>
    {
        /// <summary>
        /// Called once with the controller's GameObject at the end of a successful load, then
        /// cleared, so a later load only fires it if it has been set again.
        /// </summary>
        public Action<GameObject> onAssetLoadFinishAction = null;

        /// <summary>
        /// ParticleSystemController
        /// </summary>
        protected ParticleSystemController _mParSysCtrl;

        /// <summary>
        /// 特效延迟播放
        /// </summary>
        protected Coroutine _mStarDelayCoroutine;

        /// <summary>
        /// 延迟销毁特效Coroutine
        /// </summary>
        protected Coroutine _mDelayDestroyEffectCoroutine;

        /// <summary>
        /// Both values are in seconds. lifetime is 0 when no explicit lifetime was set, and
        /// lifeStartTime is the Time.time at which SetCurrentLifetime started counting.
        /// </summary>
        protected float lifeStartTime;
        protected float lifetime;

        /// <summary>
        /// 当前的行为
        /// </summary>
        [AdvancedInspector.Inspect]
        protected EffectMoveBase mActiveMovement = null;

        /// <summary>
        /// 可以附加的行为
        /// </summary>
        [AdvancedInspector.Inspect]
        protected List<EffectMoveBase> mAttachedMovement = new List<EffectMoveBase>();

        public ParticleSystemController ParSysCtrl
        {
            get { return _mParSysCtrl; }
        }
        /// <summary>
        /// 由对象池回调
        /// </summary>
        public override void SpawnAssetFinish(int id, PooledAsset asset)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so in
            // that case the delivered asset is neither parented nor initialised.
            if (this.gameObject == null)
            {
                // 当对象在删除的时候，对象池的回调才返回
                return;
            }

            Transform tr = asset.transform;
            InitialLoadedAsset(tr);
        }
        
        protected void InitialLoadedAsset(Transform tr)
        {
            // Passing false keeps the asset's local values, so it ends up positioned relative to
            // this effect and does not keep its old world pose.
            tr.SetParent(gameObject.transform, false);

            // The config arrays are read as x, y, z, and the rotation is in Euler degrees. A null
            // array leaves the prefab's own local value in place.
            if (mEffectInfo.localPosition != null)
            {
                tr.localPosition = new Vector3(mEffectInfo.localPosition[0],
                                                mEffectInfo.localPosition[1],
                                                mEffectInfo.localPosition[2]);
            }
            
            if (mEffectInfo.localRotation != null)
            {
                tr.localRotation = Quaternion.Euler(new Vector3(mEffectInfo.localRotation[0],
                                                mEffectInfo.localRotation[1],
                                                mEffectInfo.localRotation[2]));
            }

            _pooledAsset = tr.gameObject.GetComponent<PooledAsset>();
            _mParSysCtrl = tr.gameObject.GetComponent<ParticleSystemController>();
            _mAnimator = tr.gameObject.GetComponent<Animator>();

            // Returning here, before OnAssetLoadFinish, means the load callback is not invoked for
            // an asset that has no controller.
            if (_mParSysCtrl == null)
            {
                DestroyEffect();
                return;
            }

            // eDestroy destroys the effect when the particles sleep, and eNone leaves it alive.
            // Any other value routes the sleep to destroyHandler through
            // DoCustomCallbackAfterSleep.
            switch (particleLifeEndEventType)
            {
                case eParticleLifeEndEvent.eDestroy:
                    // IsEffectDead can destroy the effect outright when its explicit lifetime has
                    // almost run out. The early return then skips the sort reset, the wakeup and
                    // the load callback.
                    if (IsEffectDead())
                        return;

                    _mParSysCtrl.SleepHandler = DoDestroyAfterSleep;
                    break;

                case eParticleLifeEndEvent.eNone:
                    _mParSysCtrl.SleepHandler = null;
                    break;

                default:
                    _mParSysCtrl.SleepHandler = DoCustomCallbackAfterSleep;
                    break;
            }

            // mResetSort is set by SetSortOrder before the load and cleared by RequestSleep and
            // DODespawnAsset, so the override applies only to the load it was requested for.
            if(mResetSort)
            {
                _mParSysCtrl.ResetSortInfo(mSortLayerName,mSortOrder);
            }

            SleepDelay = _mParSysCtrl.SleepDelay;

            float timeToWakeup = _mParSysCtrl.StartDelay;
            // With a start delay, the system is kept inactive and a coroutine wakes it later. If
            // this component is not active and enabled, it cannot start a coroutine, so nothing is
            // woken here.
            if (timeToWakeup > 0)
            {
                // current behavior is, don't wakeup effect while effect is disabled
                if (isActiveAndEnabled)
                {
                    _mParSysCtrl.SetSystemActive(false);
                    _mStarDelayCoroutine = StartCoroutine(DelayWakeup(timeToWakeup));
                }
            }
            else
            {
                _mParSysCtrl.SetSystemActive(true);
                _mParSysCtrl.Wakeup(false);
            }
            
            OnAssetLoadFinish(_mParSysCtrl.gameObject);
        }

        /// <summary>
        /// 延迟播放
        /// </summary>
        IEnumerator DelayWakeup(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);

            DoDelayWakeupAction(null);
            _mStarDelayCoroutine = null;
        }

        void DoDelayWakeupAction(object[] args)
        {
            // This activates the controller's GameObject directly before waking it. The delayed
            // path therefore always ends with the object active, whatever SetSystemActive(false)
            // did earlier.
            _mParSysCtrl.gameObject.SetActive(true);
            _mParSysCtrl.Wakeup(false);
        }

        /// <summary>
        /// 使用对象回调
        /// </summary>
        public override void LoadAssetFinish(int id, GameObject prefab)
        {
            if (this.gameObject == null)
            {
                // 当对象在删除的时候，对象池的回调才返回
                return;
            }

            // 注意：这里使用是到预制体克隆的方法，而不是直接ResourceLoad加载出来的Prefab;
            var copy = CloneUtility.CloneGameObject(prefab);
            // The clone is the instance that is used and later destroyed by DODespawnAsset. The
            // loaded prefab itself stays untouched.
            Transform tr = copy.transform;

            // 防止部分特效是UI模式，但是靠背景还不够高，需要修改层级为主角的层级;
            Renderer[] rdArray = copy.GetComponentsInChildren<Renderer>();
            // GetComponentsInChildren is called without includeInactive, so only renderers on
            // active objects get this effect's layer.
            for (int i = 0; i < rdArray.Length; ++i)
            {
                rdArray[i].gameObject.layer = this.gameObject.layer;
            }

            InitialLoadedAsset(tr);
        }

        public override void RequestSleep(bool detaching = true)
        {
            // avoid notify twice
            if (!_mIsAwaken)
            {
                return;
            }

            // Stopping every coroutine first means a pending delayed wakeup, delayed sleep or
            // timed destroy cannot fire after the effect has gone to sleep.
            CleanupCoroutines();
            userID = null; //reset userid to null;
            _mIsAwaken = false;
            mResetSort = false;

            if (_mParSysCtrl)
            {
                // RequestSleepDelay detaches up front and later calls this method with false, so
                // the manager is not asked to detach the same transform twice.
                if (detaching)
                {
                    UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.Detaching(transform);
                }

                // 非销毁模式, 改写特效播放完毕后的回调，使特效播放完毕后被销毁
                if(particleLifeEndEventType == eParticleLifeEndEvent.eNone)
                {
                    // eDestroy already uses DoDestroyAfterSleep and custom modes keep their
                    // callback. Only the eNone mode needs this swap so that an explicit sleep
                    // still ends in destruction.
                    _mParSysCtrl.SleepHandler = DoDestroyAfterSleep;
                }
                _mParSysCtrl.Sleep();
            }
            else
            {
                // 当没有效果的时候,销毁特效;
                DestroyEffect();
            }
        }

        /// <summary>
        /// 特效唤醒，每次显示特效特效个GameObject都自动从对象池中拿生成的勒，所以说注意不要在这里添加该
        /// 游戏物体上的什么组件;
        /// 
        /// 目前发现Awake会被调用多次
        /// </summary>
        public override void RequestWakeup()
        {
            
            // The guard makes repeated wakeups harmless. ForceWakeup in the base class clears the
            // flag first so that this method runs again.
            if(_mIsAwaken)
            {
                return;
            }

            _mIsAwaken = true;
            // The GameObject must be active before StartCoroutine below, because Unity refuses to
            // start coroutines on an inactive object.
            this.gameObject.SetActive(true);
            if(_mParSysCtrl)
            {

                // 不能再Awake中执行，上面那个方法并不一定能保证所有情况下的PoolParticleSystem都存在.
                if(_mParSysCtrl.StartDelay > 0.0f)
                {
                    // A previous delay coroutine is stopped first, so that only one delayed wakeup
                    // is ever pending.
                    if(_mStarDelayCoroutine != null)
                    {
                        StopCoroutine(_mStarDelayCoroutine);
                        _mStarDelayCoroutine = null;
                    }

                    _mParSysCtrl.SetSystemActive(false);
                    _mStarDelayCoroutine = 
                        StartCoroutine(DelayWakeup(_mParSysCtrl.StartDelay));
                }
                else
                {
                    _mParSysCtrl.SetSystemActive(true);
                    _mParSysCtrl.Wakeup(false);
                }
            }
        }

        public override void Pause()
        {
            if(_mParSysCtrl)
                _mParSysCtrl.Pause();
        }

        public override void Resume()
        {
            if(_mParSysCtrl)
                _mParSysCtrl.Resume();
        }

        private void DODespawnAsset()
        {
            mResetSort = false;
            // A PooledAsset means the asset came through SpawnAssetFinish and goes back through
            // its Despawn. Otherwise a cloned controller object is destroyed here. The controller
            // is notified with OnRecycle in both branches, and references are nulled so that a
            // second call does nothing.
            if (_pooledAsset != null)
            {
                // @使用AssetBundle动态加载特效,隐式删除;
                if (_mParSysCtrl != null)
                {
                    _mParSysCtrl.OnRecycle();
                    _mParSysCtrl = null;
                }
                _pooledAsset.Despawn();
                _pooledAsset = null;
            }
            else if(_mParSysCtrl != null)
            {
                // @本地预置特效手动删除,显示删除;
                _mParSysCtrl.OnRecycle();
                CloneUtility.DestoryGameObject(_mParSysCtrl.gameObject);
                _mParSysCtrl = null;
            }
        }

        public override void DestroyEffect()
        {
            DeleteSelf();
        }

        #region implement IPoolableMonoBehaviour interface
        /// <summary>
        /// 对象池只能管理组件，不能管理没有组件的类(比如开始加载初始化此FX_Object_FMB_Hitting_01_Red时候)
        /// ///////////////////////////////////////////////
        /// 从BKPoolAgent继修改而来
        /// 以前特效支持播放完毕队形移动，现在废弃了; 这里区分了集中特效类型，这样可以在某些特效后面附加一个特效移动
        /// ，这样就可以做到特效先播放，然后特效再移动，所以分为播放时间没有结束就使用移动和播放结束使用移动
        /// ///////////////////////////////////////////////
        /// 在这里不使用自带的Despawn是因为当特效默认挂接的是行为者本身，挂接到了本身之后，Despawn会导致对象池克
        /// 隆当前行为者，使游戏退出时抛出异常;
        /// </summary>
        public int poolGroup
        { get; set; }

        /// <summary>
        /// -1 means the object did not come from the effect pool, and DeleteSelf then destroys the
        /// GameObject instead of despawning it.
        /// </summary>
        protected int _poolID = -1;
        public int poolID
        {
            get { return _poolID; }
            set { _poolID = value; }
        }

        /// <summary>
        /// Setting the handle to -1 detaches this object from its old handle before it is reused.
        /// The active movement is disabled, but it stays in mAttachedMovement for reuse.
        /// </summary>
        public void OnRecycle()
        {
            // 回收解除操作;
            _handle = -1;
            DettachMovement();
        }

        public void OnRespawn()
        {
            // 只有是从池子里面分配出来的，才设置初始值, 为何需要这些变量呢?
            // 方式A: 使用IsDead就OK, 但是现版本特效是Effect类，不是GameComponent类
            // 方式B: 就像这种方式， 当时构想把特效和移动分开，一个effectobject可以同时附加多个
            if (!_mIsDead)
                return;
            // Clearing _mIsDead lets DeleteSelf and DestroySelf_Impl run again for this reuse. The
            // new EffectPtr replaces the one that DestroySelf_Impl cleaned and nulled.
            _mIsDead = false;
            _mIsAwaken = true;    // 新分配的默认设置为唤醒
            // 加上这句防止特效永远不会销毁;
            _mWeakPtr = new EffectPtr(this);
        }

        // Note:当特效没有播放完毕的时候,对象池APK的Despawn()方法不会回收一个正在播放的粒子系统,
        // 这样你回发现粒子计数器在不知名的情况下+1了;
        public void DeleteSelf( )
        {
            // 当一个特效不存在的时候,直接退出;
            if (_mIsDead)
                return;

            // Order matters here. DestroySelf_Impl must run while _handle still holds the real
            // value, so the manager clears the right handle before it is reset to -1 below.
            CleanupCoroutines();
            DestroySelf_Impl();
            // 特效句柄置空;
            _handle = -1;
            
            // The loaded asset is released before this component is destroyed or pooled, so a
            // pooled EffectObject never carries an old particle asset into its next use.
            DODespawnAsset();
            if (poolID == -1)
            {
                // 该效果不是对象池加载出来的;
                Destroy(gameObject);
            }
            else
            {
                // 该效果是对象池加载出来的;
                var pool = ContainerObjectPoolManager.GetEffectObjectPool();
                pool.Despawn<EffectObject>(this);
            }
        }

        /// <summary>
        /// 延迟删除特效，暂时不开放这个接口
        /// </summary>
        /// <param name="delay"></param>
        public void DeleteSelf(float delay)
        {
            // This overload always throws NotSupportedException, and only the parameterless
            // DeleteSelf removes the effect.
            throw new NotSupportedException("don't support effectobject.deleteself()");
        }
        #endregion

        #region extension movement method
        /// <summary>
        /// override super.DettachMovement ()
        /// </summary>
        public override void DettachMovement()
        {
            // The movement is only disabled and unreferenced. It stays in mAttachedMovement so
            // that AddAttachMovement can re-enable it later.
            if (mActiveMovement != null)
            {
                mActiveMovement.DisableGameComponent();
                mActiveMovement = null;
            }
        }

        /// <summary>
        /// override super.AddAttachMovement ()
        /// </summary>
        public override EffectMoveBase AddAttachMovement(EffectMoveType typo)
        {
            // 先查询是否有相同类型,如果相同，就启动
            for (int index = 0; index < mAttachedMovement.Count; index++)
            {
                // The first component whose ActionType matches is reused and re-enabled, so each
                // movement type is added to the GameObject at most once.
                if (mAttachedMovement[index].ActionType == typo)
                {
                    mActiveMovement = mAttachedMovement[index];
                    mActiveMovement.EnableGameComponent();
                    return mActiveMovement;
                }
            }

            // 如果没有相同的类型的移动类组件，就生成一个新的类组件胡;
            switch (typo)
            {
                case EffectMoveType.eEffectMove2PointsPath:
                    mActiveMovement = gameObject.AddComponent<EffectMove2PointsPath>();
                    break;
                case EffectMoveType.eEffectMove2PointsPathTrace:
                    mActiveMovement = gameObject.AddComponent<EffectMove2PointsPathTrace>();
                    break;
                case EffectMoveType.eEffectMove3PointsPath:
                    mActiveMovement = gameObject.AddComponent<EffectMove3PointsPath>();
                    break;
                case EffectMoveType.eEffectMove3PointsPathTrace:
                    mActiveMovement = gameObject.AddComponent<EffectMove3PointsPathTrace>();
                    break;
                case EffectMoveType.eEffectMoveAttach:
                    mActiveMovement = gameObject.AddComponent<EffectMoveAttach>();
                    break;
                case EffectMoveType.eEffectMovePath:
                    mActiveMovement = gameObject.AddComponent<EffectMovePath>();
                    break;

                case EffectMoveType.eEffectMovePathAttach:
                    mActiveMovement = gameObject.AddComponent<EffectMovePathAttach>();
                    break;

                // An unknown type returns null without changing mActiveMovement and without adding
                // anything to the list.
                default:
                    return null;
            }

            // Only newly added components get AwakeGameComponent. Reused ones receive
            // EnableGameComponent instead.
            mActiveMovement.AwakeGameComponent();
            mAttachedMovement.Add(mActiveMovement);
            return mActiveMovement;
        }
        #endregion

        #region vritual method
        /// <summary>
        /// 测试初始化
        /// </summary>
        public override void TestInit()
        {
            // Binds to the first controller found in this object's hierarchy without going through
            // the load path, so no sleep handler or wakeup is set up.
            _mParSysCtrl = gameObject.GetComponentInChildren<ParticleSystemController>();
        }

        protected virtual void OnAssetLoadFinish(GameObject go)
        {
            if (onAssetLoadFinishAction != null)
            {
                // The callback is cleared after it runs, so it fires only for the first completed
                // load.
                onAssetLoadFinishAction(go);
            }
            onAssetLoadFinishAction = null;
        }

        #endregion

        public override void SetCurrentLifetime(int time)
        {
            // time is in milliseconds. For example, 1500 gives lifetime 1.5 seconds, and a
            // coroutine destroys the effect 1.5 seconds from now unless IsEffectDead takes over
            // first. Zero or a negative value means there is no explicit lifetime.
            if (time > 0)
            {
                lifetime = time*0.001f;
                lifeStartTime = Time.time;
                _mDelayDestroyEffectCoroutine = StartCoroutine(DelayDestroyEffect(lifetime));
            }
            else
            {
                lifetime = 0;
            }
        }

        private bool IsEffectDead()
        {
            // Without an explicit lifetime, the controller receives 0 and the effect counts as
            // alive.
            if (lifetime < float.Epsilon)
            {
                // ParticleSystem的默认值就是因为只是清理粒子，所以可以将生命周期设置为0来关注ParticleSystem内容是否还存在
                _mParSysCtrl.SetCurrentLifeTime(0);
                return false;
            }

            // Example with lifetime 2 and a start at Time.time 10: at 11.95 the remaining time is
            // 0.05, which is at most 0.1, so the effect is destroyed and true is returned. At 10.5
            // the remaining time is 1.5, so the timer coroutine is stopped and the controller is
            // given 1.5 seconds instead.
            var passedTime = Time.time - lifeStartTime;
            var remainingTime = lifetime - passedTime;
            // stop the coroutine, the particle system takes over the remaining lifetime
            if (remainingTime <= 0.1f)
            {
                DestroyEffect();
                return true;
            }
            else
            {
                // The timer is stopped before the lifetime is handed over, so the coroutine and
                // the controller do not both end the effect.
                StopDelayDestroyEffectCoroutine();
                _mParSysCtrl.SetCurrentLifeTime(remainingTime);
                return false;
            }
        }

        private void StopDelayDestroyEffectCoroutine()
        {
            if (_mDelayDestroyEffectCoroutine != null)
            {
                StopCoroutine(_mDelayDestroyEffectCoroutine);
                _mDelayDestroyEffectCoroutine = null;
            }
        }

        #region private method

        IEnumerator DelayDestroyEffect(float time)
        {
            // The field is cleared before DestroyEffect so that the handle of a finished coroutine
            // is never passed to StopCoroutine.
            yield return Yielders.GetWaitForSeconds(time);
            _mDelayDestroyEffectCoroutine = null;
            DestroyEffect();
        }

        protected void CleanupCoroutines()
        {
            // StopAllCoroutines also stops the base class's coroutines on this same MonoBehaviour.
            // The fields are nulled so that checks such as RequestSleepDelay's pending test do not
            // see stale handles.
            StopAllCoroutines();
            _mStarDelayCoroutine = null;
            _mDelaySleepCoroutine = null;
            _mDelayDestroyEffectCoroutine = null;
            _mSoundDelayCoroutine = null;
        }
        #endregion

        public override void SetAnimatorState(int animationId, bool trigger)
        {
            if (_mAnimator != null)
            {
                // animationId values of 0 or below leave the nStateID parameter unchanged, while
                // the tBreak trigger is set whenever requested.
                if (animationId > 0)
                {
                    _mAnimator.SetInteger("nStateID", animationId);
                }

                if (trigger)
                {
                    _mAnimator.SetTrigger("tBreak");
                }
            }
        }
    }
}
