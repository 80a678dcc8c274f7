/*
 * Preloads game effects by id through the shared effect manager and records, for each id, the
 * prefab name it returns, in the map inherited from the preload base class. One lazily created
 * instance registers itself with the game mode manager, which then calls its game-state hooks.
 * Entering or leaving a game state clears the recorded preloads. A preload call clears the map and
 * rebuilds it from the ids it is given, after they pass through the base class's
 * FilterWantLoadIds.
 */
using System.Collections.Generic;
using UnityEngine;
using Loaders;
using UnityCommon;


namespace Framework
{
    public class PreloadEffectAssetLoader : PreloadAssetLoaderBase, IGameStateListener
    {
        public static PreloadEffectAssetLoader mInstance = null;

        private PreloadEffectAssetLoader() 
        {
            spawnPoolName = "#GameEffect";
        }

        public static PreloadEffectAssetLoader Instance
        {
            get
            {
                if(mInstance == null)
                {
                    mInstance = new PreloadEffectAssetLoader();
                    GameState.GameModeManager.Instance.RegisterControl(mInstance);
                }
                return mInstance;                
            }
        }

        public void PreloadEffectAssetList(int[] ids)
        {
            if(ids == null)
            {
                ids = new int[0];
            }

            ids = FilterWantLoadIds(ids);

            idWithPrefabPoolDic.Clear();

            DoPreloadEffectAssetListAction(ids);
        }

        public void StartupApplication()
        {
        }

        public void EnterGameState()
        {     
            ClearPreloadAsset();
        }

        public void LeaveGameState()
        {
            ClearPreloadAsset();
        }

        public void QuitApplication()
        {
        }

        public void ClearPreloadAsset()
        {
            FilterWantLoadIds(new int[0]);
            idWithPrefabPoolDic.Clear();
        }

        private void DoPreloadEffectAssetListAction(int[] ids)
        {
            for(int i=0; i<ids.Length; i++)
            {
                int effectId = ids[i];

                // An id whose Preload returns null or empty is left out of the map. A repeated id
                // keeps only its last result, stored as a one-item list.
                string prefabName = UnityCommon.SharedSingletonBehaviour<GameEffects.GameEffectMgr>.Instance.Preload(effectId);
                if(!string.IsNullOrEmpty(prefabName))
                {
                    List<string> prefabNameList = new List<string>();
                    prefabNameList.Add(prefabName);

                    idWithPrefabPoolDic[effectId] = prefabNameList;
                }
            }
        }

    }
}
