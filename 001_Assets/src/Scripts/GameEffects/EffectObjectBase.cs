/*
 * Provides the shared state and default behaviour of every effect component. Awake creates an
 * EffectPtr for the effect, and DestroySelf_Impl marks the effect dead once, cleans that pointer
 * and clears the handle in GameEffectMgr. Most lifecycle methods are empty virtuals that
 * EffectObject overrides. The Do...AfterSleep methods are the handlers that a
 * ParticleSystemController calls when its particles sleep. RequestSleepDelay waits in a coroutine
 * and then calls the overridable RequestSleep.
 */
using UnityEngine;
using System.Collections;
using PoolSystem;

namespace GameEffects
{
    public class EffectObjectBase : MonoBehaviour
    {
        /// <summary>
        /// 弱指针，
        /// </summary>
        protected EffectPtr _mWeakPtr;

        /// <summary>
        /// Written by SetSortOrder and consumed when the derived class applies the loaded asset's
        /// sort info.
        /// </summary>
        protected bool mResetSort = false;
        protected string mSortLayerName;
        protected int  mSortOrder;

        /// <summary>
        /// 声音延迟播放
        /// </summary>
        protected Coroutine _mSoundDelayCoroutine;

        /// <summary>
        /// Cleared to null by EffectObject.RequestSleep.
        /// </summary>
        public string userID;

        /// <summary>
        /// 由Asset分配的PooledAsset，用此PooledAsset进行回收操作
        /// Note:如果是正常的PrefabAsset，这个变量是空的
        /// </summary>
        [AdvancedInspector.Inspect]
        protected PooledAsset _pooledAsset;

        /// <summary>
        /// GameEffect的句柄;
        /// 每次重复利用都会重新给出句柄;
        /// </summary>
        protected int _handle;

        /// <summary>
        /// 重置特效的参数变换，没有用到好像
        /// </summary>
        protected bool _mResetTransform;

        /// <summary>
        /// 是否销毁
        /// </summary>
        protected bool _mIsDead;

        /// <summary>
        /// Set by SetLocalScale and never cleared in this class.
        /// </summary>
        protected bool _mScaleDirty;
        
        /// <summary>
        /// Written by RequestSleepDelay, and by EffectObject from the controller's SleepDelay on
        /// load.
        /// </summary>
        public float SleepDelay;

        /// <summary>
        /// Decides which Do...AfterSleep handler EffectObject installs on the controller when an
        /// asset loads.
        /// </summary>
        public eParticleLifeEndEvent particleLifeEndEventType;

        public StartDelegate startHandler;

        public DestroyDelegate destroyHandler;

        protected int mLayer = -1;

        protected int mSoundHandle = -1;

        /// <summary>
        /// 特效的描述信息
        /// </summary>
        internal EffectInfo mEffectInfo;

        /// <summary>
        /// 延迟销毁Coroutine
        /// </summary>
        protected Coroutine _mDelaySleepCoroutine;

        protected Animator _mAnimator;

        public EffectPtr ThisWeakPtr
        {
            get { return _mWeakPtr; }
        }

        public bool ScaleDirty
        {
            get { return _mScaleDirty; }
        }

        // 特殊特效不可以被销毁，当该该变量为 FALSE 的时候，可通过等待计数机制阻塞关卡初始化过程中销毁，目前对背景的UI 特效和LoadingPanel
        // 所挂的爆炸特效起作用了
        protected bool _managed = true;            

        /// <summary>
        /// Starts as true, so a freshly added effect counts as awake until RequestSleep runs.
        /// </summary>
        protected bool _mIsAwaken = true;    // this attribute is more like VISIBILITY with add extra control (when idle)

        [AdvancedInspector.Inspect]
        public bool IsAwaken
        {
            get { return _mIsAwaken; }
        }

        [AdvancedInspector.Inspect]
        public bool IsDead
        {
            get { return _mIsDead; }
        }

        [AdvancedInspector.Inspect]
        public int Handle
        {
            get { return _handle; }
            // Settable only inside this assembly. EffectObject resets it to -1 when recycling or
            // deleting.
            internal set { _handle = value; }
        }

        /// <summary>
        /// 创建特效接口
        /// </summary>
        public static T CreateEffect<T>(int handle, int id) where T : EffectObjectBase
        {
            // AddComponent runs Awake immediately on the new active GameObject, so the EffectPtr
            // exists before the handle is assigned here.
            GameObject go = new GameObject();
            T newEffectTS = go.AddComponent<T>();
            newEffectTS._handle = handle;
            return newEffectTS;
        }

        protected virtual void Awake()
        {
            _mWeakPtr = new EffectPtr(this);
        }

        /// <summary>
        /// DestroySelf_Impl is guarded by _mIsDead, so a Unity destroy after an explicit delete
        /// does not clear the handle twice.
        /// </summary>
        protected virtual void OnDestroy()
        {
            DestroySelf_Impl();
        }

        /// <summary>
        /// Only stores the values and sets mResetSort. EffectObject applies them on the next asset
        /// load.
        /// </summary>
        public void SetSortOrder(string sortLayerName,int sortOrder)
        {
            mResetSort = true;
            mSortLayerName = sortLayerName;
            mSortOrder = sortOrder;
        }

        public void SetSpawnAssetHandler(StartDelegate dh)
        {
            startHandler = dh;
        }

        public virtual void Pause()
        {
        }

        public virtual void Resume()
        {
        }

        // 由于特效和特效移动是分开的，所以特效必须提供一个修改特效大小的缩放接口，目前大小的缩放有特效移动
        // 组件的初始化使用
        public void SetLocalScale(Vector3 scale)
        {
            // The scale is applied to this effect's own transform, which is the parent of the
            // loaded asset.
            _mScaleDirty = true;
            transform.localScale = scale;
        }

        public virtual void TestInit()
        {
        }

        public virtual void SpawnAssetFinish(int key, PooledAsset asset)
        {
        }

        public virtual void LoadAssetFinish(int key, GameObject asset)
        {
        }

        public virtual void RequestSleep(bool detaching = true)
        {
        }

        public virtual void RequestWakeup()
        {
        }

        /// <summary>
        /// Clearing the flag bypasses the already-awake guard in RequestWakeup.
        /// </summary>
        public virtual void ForceWakeup()
        {
            _mIsAwaken = false;
            RequestWakeup();
        }

        /// <summary>
        /// This method is private, so it is only reached from the base DestroyEffect.
        /// EffectObject's same-named method is separate and does not replace it.
        /// </summary>
        private void DODespawnAsset()
        {
            if (_pooledAsset != null)
            {
                _pooledAsset.Despawn();
                _pooledAsset = null;
            }
        }

        /// <summary>
        /// The handler ignores which controller went to sleep. Any sleep ends in DestroyEffect,
        /// which is virtual.
        /// </summary>
        public void DoDestroyAfterSleep(ParticleSystemController which)
        {
            DestroyEffect();
        }

        public void DoInactiveAfterSleep(ParticleSystemController which)
        {
            _mIsAwaken = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// destroyHandler is invoked once and then cleared, so repeated sleeps do not call it
        /// again.
        /// </summary>
        public void DoCustomCallbackAfterSleep(ParticleSystemController which)
        {
            if(destroyHandler != null)
            {
                destroyHandler(this);
                destroyHandler = null;
            }
        }

        /// <summary>
        /// 延迟销魂特效，如果在休眠的状态下就不执行
        /// </summary>
        public virtual void RequestSleepDelay(float time, bool detaching = true)
        {
            // The request is ignored while the effect is sleeping or dead, or while a delayed
            // sleep is already pending. Only the first pending delay counts.
            if(!_mIsAwaken || _mIsDead || _mDelaySleepCoroutine != null)
            {
                return;
            }

            if(detaching)
            {
                UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.Detaching(transform);
            }
            SleepDelay = time;
            _mDelaySleepCoroutine = StartCoroutine(DelaySleepCoroutine(time));        
        }

        IEnumerator DelaySleepCoroutine(float time)
        {
            yield return Yielders.GetWaitForSeconds(time);
            // This passes false because detaching, when asked for, already happened in
            // RequestSleepDelay.
            RequestSleep(false);
            _mDelaySleepCoroutine = null;
        }

        /// <summary>
        /// The handle is cleared, then the pooled asset is despawned, then the GameObject is
        /// destroyed at once. EffectObject overrides this method to use DeleteSelf instead.
        /// </summary>
        public virtual void DestroyEffect()
        {
            DestroySelf_Impl();
            DODespawnAsset();
            DestroyImmediate(gameObject);
        }

        /// <summary>
        /// The parameter matches a Vector3 callback signature and is ignored. A timeout always
        /// sleeps with detaching.
        /// </summary>
        public void OnMoveTimeout(Vector3 v)
        {
            RequestSleep(true);
        }

        /// <summary>
        /// The base class has no movement support, so both movement methods throw unless a subclass
        /// overrides them.
        /// </summary>
        public virtual void DettachMovement()
        {
            throw new System.NotSupportedException();
        }

        public virtual EffectMoveBase AddAttachMovement(EffectMoveType typo)
        {
            throw new System.NotSupportedException();
        }


        #region delegate / callback

        /// <summary>
        /// 当对象被销毁的时候会清理自身的handle
        /// </summary>
        protected void DestroySelf_Impl()
        {
            // The _mIsDead flag makes this method run once per life. OnRespawn in EffectObject
            // clears it when the object is reused.
            if (_mIsDead)
                return;

            _mIsDead = true;

            if (_mWeakPtr != null)
            {
                _mWeakPtr.Clean();
            }
            _mWeakPtr = null;

            // This uses the current _handle, so callers that reset the handle must do so after
            // this call.
            UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.ClearEffectHandle(_handle);
        }


        //---------------------------------Delagate

        /// <summary>
        /// 从池子里面分配出来的特效如果出现延迟情况，那么可以调用该函数，
        /// </summary>
        public virtual void SetCurrentLifetime(int time)
        {

        }

        public virtual void SetAnimatorState(int animationId, bool trigger)
        {

        }

        /// <summary>
        /// Receives the effect whose particles went to sleep, through DoCustomCallbackAfterSleep.
        /// </summary>
        public delegate void DestroyDelegate(EffectObjectBase obj );

        public delegate void StartDelegate();

        #endregion
    }
}
