/*
 * Throttles effect asset loads so that only loadCountForFrame of them start per frame. LoadEffect
 * either queues a LoadEffectInfo and starts the QueueLoad coroutine when isLimit is set, or
 * dispatches the request at once. Both routes end in DoLoadEffectAction, which asks
 * AssetPoolLoader to spawn the bundle now or hands that request to the effect object's spawn
 * handler. OnSpawnAssetFinish resolves the effect handle passed back in the args array through
 * GameEffectMgr. It then gives the asset to the effect, destroys the effect when the asset is
 * null, or despawns an asset whose effect no longer exists.
 */
using PoolSystem;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogic;
using GameCore;
using UnityCommon;
using ConfigData;
using Loaders;
using AdvancedInspector;

namespace GameEffects
{
    /// <summary>
    /// Holds every LoadEffect argument so that a queued request can be replayed later exactly as it
    /// was made.
    /// </summary>
    public struct LoadEffectInfo
    {
        public EffectObjectBase effectObject;
        public bool delaySpawn;
        public string poolname;
        public EffectInfo effectInfo;
        public bool syncLoad;
        public AssetBundleBuilder.eABLoadPriority prioriy;
        public LoadEffectInfo(EffectObjectBase effectObject, bool delaySpawn, string poolname, EffectInfo effectInfo, bool syncLoad, AssetBundleBuilder.eABLoadPriority prioriy)
        {
            this.effectObject = effectObject;
            this.delaySpawn = delaySpawn;
            this.poolname = poolname;
            this.effectInfo = effectInfo;
            this.syncLoad = syncLoad;
            this.prioriy = prioriy;
        }
    }

    public class GameEffectQueueManager : MonoBehaviour
    {

        /// <summary>
        /// Instance creates a persistent GameObject with this component on first access. Awake also
        /// overwrites the field, so a copy placed in a scene takes over when it wakes.
        /// </summary>
        private static GameEffectQueueManager mInstance = null;

        /// <summary>
        /// Set by StartQueueLoad and cleared only when the queue drains, so at most one QueueLoad
        /// coroutine runs at a time.
        /// </summary>
        public bool isQueueLoad = false;

        public bool isLimit = true;
        /// <summary>
        /// 一帧加载多少个
        /// </summary>
        public int loadCountForFrame = 2;

        private Queue<LoadEffectInfo> mQueue = new Queue<LoadEffectInfo>();

        private WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

        public static GameEffectQueueManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    var tObj = new GameObject("GameEffectQueueManager");
                    GameObject.DontDestroyOnLoad(tObj);
                    mInstance = tObj.AddComponent<GameEffectQueueManager>();

                }
                return mInstance;
            }
        }

        void Awake()
        {
            mInstance = this;
        }

        public void LoadEffect(EffectObjectBase effectObject, bool delaySpawn, string poolname, EffectInfo effectInfo, bool syncLoad, AssetBundleBuilder.eABLoadPriority prioriy)
        {
            // Clearing isLimit while items are still queued does not flush them, because the
            // running coroutine never checks isLimit and keeps draining the queue.
            if (isLimit)
            {
                LoadEffectInfo info = new LoadEffectInfo(effectObject, delaySpawn, poolname, effectInfo, syncLoad, prioriy);
                this.mQueue.Enqueue(info);
                StartQueueLoad();
            }
            else
            {
                DoLoadEffectAction(effectObject, delaySpawn, poolname, effectInfo, syncLoad, prioriy);
            }
        }

        public void LoadEffect(LoadEffectInfo info)
        {
            if (isLimit)
            {
                this.mQueue.Enqueue(info);
                StartQueueLoad();
            }
            else
            {
                DoLoadEffectAction(info);
            }

        }

        void StartQueueLoad()
        {
            if (!isQueueLoad)
            {
                isQueueLoad = true;
                StartCoroutine(QueueLoad());
            }
        }


        /// <summary>
        /// Example with loadCountForFrame 2 and five queued items: the first frame is skipped, then
        /// 2, 2 and 1 items load on the following frames. One further frame passes before the queue
        /// is seen as empty and isQueueLoad is cleared. Items enqueued during the run are picked up
        /// by the same coroutine. loadCountForFrame must be positive, or nothing is ever dequeued.
        /// </summary>
        IEnumerator QueueLoad()
        {
            //等一帧，让其他加载先执行一下
            yield return null;
            int loadCount = loadCountForFrame;
            while (this.mQueue.Count > 0)
            {
                while (loadCount > 0)
                {
                    // Guards the last, partial batch: loadCount keeps counting down without
                    // dequeuing from an empty queue.
                    if (this.mQueue.Count > 0)
                    {
                        LoadEffectInfo info = this.mQueue.Dequeue();
                        DoLoadEffectAction(info);
                    }
                    loadCount--;
                }
                yield return null;
                loadCount = loadCountForFrame;
            }
            isQueueLoad = false;
        }

        void DoLoadEffectAction(LoadEffectInfo loadInfo)
        {
            this.DoLoadEffectAction(loadInfo.effectObject, loadInfo.delaySpawn,
                loadInfo.poolname, loadInfo.effectInfo, loadInfo.syncLoad, loadInfo.prioriy);
        }

        void DoLoadEffectAction(EffectObjectBase effectObject, bool delaySpawn, string poolname, EffectInfo effectInfo, bool syncLoad, AssetBundleBuilder.eABLoadPriority prioriy)
        {
            // The spawn call is captured in a closure and given to the effect object, which
            // decides when to run it.
            if (delaySpawn) //在下一帧加载
            {
                effectObject.SetSpawnAssetHandler(() =>
                {
                    //优化 错开几帧再读取
                    AssetPoolLoader.SpawnGameObject(new object[] { effectObject.Handle }
                        , poolname, effectInfo.assetbundleName
                        , null, syncLoad, OnSpawnAssetFinish, null, prioriy);
                });
            }
            else
            {
                AssetPoolLoader.SpawnGameObject(new object[] { effectObject.Handle }
                    , poolname, effectInfo.assetbundleName
                    , null, syncLoad, OnSpawnAssetFinish, null, prioriy);
            }
        }

        //给内部使用的
        private void OnSpawnAssetFinish(object[] args, PooledAsset asset)
        {
            int tHandle = (int)args[0];
            EffectObjectBase effObject = null;
            // The effect may have been removed while its asset was loading, so the lookup by
            // handle separates live effects from stale requests.
            if (GameEffectMgr.Instance.FindEffect(tHandle, out effObject))
            {
                if (asset != null)
                {
                    effObject.SpawnAssetFinish(tHandle, asset);
                }
                else
                {
                    effObject.DestroyEffect();
                }
            }
            else
            {
                if (asset != null)
                {
                    // No effect will own this instance, so it is despawned through its PooledAsset
                    // component.
                    var tAssetTransform = asset.transform;
                    PooledAsset assetTag = tAssetTransform.gameObject.GetComponent<PooledAsset>();

                    assetTag.Despawn();
                }
            }

        }
    }
}
