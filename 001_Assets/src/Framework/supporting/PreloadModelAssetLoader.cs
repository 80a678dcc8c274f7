/*
 * Lazily created singleton that preloads the model and skin asset bundles for a list of body
 * config ids into the #Attachments spawn pool. The first Instance access registers it with the
 * game mode manager, whose EnterGameState and LeaveGameState calls both clear what was preloaded.
 * For each id that has a body config, it records the bundle names it preloads in
 * idWithPrefabPoolDic. A bundle that still has to be downloaded is not preloaded; its download is
 * started instead.
 */
using ActorSystem;
using AssetBundleBuilder;
using Framework.Sound;
using GameState;
using System.Collections.Generic;
using UnityEngine;
using UpdateSystem;

/// <summary>
/// 预加载特效，提前让特效的资源缓存到池中
/// 客户端开始和结束游戏都需要清理
/// </summary>
namespace Framework
{
    public class PreloadModelAssetLoader : PreloadAssetLoaderBase, UnityCommon.IGameStateListener
    {
        public static PreloadModelAssetLoader mInstance;
        private PreloadModelAssetLoader()
        {
            spawnPoolName = "#Attachments";
        }

        public static PreloadModelAssetLoader Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new PreloadModelAssetLoader();

                    GameModeManager.Instance.RegisterControl(mInstance);
                }

                return mInstance;
            }
        }

        public void PreloadModelAssetList(int[] ids)
        {
            // A null list is treated as empty, so the filter and the loop still run.
            if (ids == null)
                ids = new int[0];
            ids = FilterWantLoadIds(ids);
            // The id map is rebuilt from scratch on every call, so only the latest list's ids are
            // kept.
            idWithPrefabPoolDic.Clear();
            DoPreloadModelAssetListAction(ids);
        }

        public void StartupApplication() { }

        public void EnterGameState()
        {
            ClearPreloadAsset();
        }

        public void LeaveGameState()
        {
            ClearPreloadAsset();
        }

        public void QuitApplication() { }

        public void ClearPreloadAsset()
        {
            FilterWantLoadIds(new int[] { });
            idWithPrefabPoolDic.Clear();
        }

        private void DoPreloadModelAssetListAction(int[] ids)
        {
            for (int i = 0; i < ids.Length; ++i)
            {
                var config = ActorModelBuilder.s_bodyConfig.Get(ids[i], true);
                if (config != null)
                {
                    List<string> spawnPoolRegsitInfo = new List<string>();
                    // The id gets an entry even when neither name ends up preloaded.
                    idWithPrefabPoolDic[ids[i]] = spawnPoolRegsitInfo;
                    var abName = config.GetABName();
                    var skinName = config.GetSkinName();

                    // The download check runs before the empty-name test, so it is also called
                    // with an empty or null name.
                    if (!CheckModelIsNeedDowloadOnly(abName) && !string.IsNullOrEmpty(abName))
                    {
                        spawnPoolRegsitInfo.Add(abName);
                        Loaders.AssetPoolLoader.Preload(spawnPoolName, abName, null);
                    }

                    if(!CheckModelIsNeedDowloadOnly(skinName)&&
                        !string.IsNullOrEmpty(skinName))
                    {
                        spawnPoolRegsitInfo.Add(skinName);
                        Loaders.AssetPoolLoader.Preload(spawnPoolName, skinName, null);
                    }
                }
            }
        }
        /// <summary>
        /// 为什么会出现需要重新下载的模型给缓存，因为需要统一加载特效，
        /// 而特效是需要提前加载的，所以有些模型是需要要新下载的但是
        /// 又被提前缓存了
        /// </summary>
        protected bool CheckModelIsNeedDowloadOnly(string assetBundleName)
        {
            AssetBundleInfo downLoadInfo = null;
            bool needDownLoad = false;
            string strURL = AssetBundleCacheManager.Instance.SearchAssetbundleURL(assetBundleName, out needDownLoad, out downLoadInfo);

            // When a download is needed, it starts at runtime-preload priority and returns true,
            // which makes the caller skip preloading this bundle.
            if (needDownLoad)
            {
                WWWLoader.Instance.StartDownload(downLoadInfo, WWWLoader.ePriority.RUNTIME_PRELOAD, true);
            }

            return needDownLoad;
        }
    }
}
