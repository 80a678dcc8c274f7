/*
 * Holds per-scene state as a singleton: the enter parameters of the current scene, the scene and
 * area-region data handed in by loaders, and the scene, teleport and camera config tables. Path
 * helpers turn a scene ID into asset paths under scenemap/. Where the scene has a config row, they
 * use the data folder named in that row. The current-scene queries return null or false until
 * CurrentSceneConfig is set, and Cleannup puts them back in that state.
 */
using BehaviorDesigner.Runtime;
using ConfigData;
using Framework;
using SceneEditor;
using SceneMap;
using tsf4g_tdr_csharp;
using UnityCommon;
using UnityEngine;

namespace GameState
{
    public class SceneModel : Singleton<SceneModel>
    {
        private SceneEnterParam mCurrentSceneConfig;

        /// <summary>
        /// Each table is created once here, and InitConfig and every lookup below go through these
        /// instances.
        /// </summary>
        public SceneModel()
        {
            sceneConfig = sceneconfig.CreateRawDataIntDictionary();
            Teleportconfig = teleportconfig.CreateRawDataIntDictionary();
            cameraConfig = camera_config.CreateRawDataIntDictionary();
        }

        public SceneEnterParam CurrentSceneConfig
        {
            get { return mCurrentSceneConfig; }
            set { mCurrentSceneConfig = value; }
        }

        public SESceneData SceneData { get; private set; }
        public SEAreaRegionData AreaRegionData { get; private set; }

        /// <summary>
        /// SceneData has a private setter, so this method and OnAreaRegionDataLoad are the only
        /// ways the loaded data is replaced.
        /// </summary>
        public void OnSceneDataLoad(SESceneData data)
        {
            SceneData = data;
        }

        public void OnAreaRegionDataLoad(SEAreaRegionData data)
        {
            AreaRegionData = data;
        }

        /// <summary>
        /// Only the enter parameters are cleared; SceneData and AreaRegionData keep their last
        /// loaded values.
        /// </summary>
        public void Cleannup()
        {
            mCurrentSceneConfig = null;
        }

        public int GetFBID()
        {
            return mCurrentSceneConfig.Fb_id;
        }

        public string GetSceneFileName(int sceneID)
        {
            return string.Format("scenemap/{0}/config.bytes", sceneID);
        }
        /// <summary>
        /// A scene with a config row uses its scenedataname as the folder, so several scene IDs can
        /// share one bundle. For example, ID 1001 whose row names 1000 gives
        /// scenemap/1000/scene_data.ab, while an ID with no row falls back to
        /// scenemap/&lt;ID&gt;/scene_data.ab.
        /// </summary>
        public string GetSceneDataName(int sceneID)
        {
            var sceneConfigData = sceneConfig.Get(sceneID);
            if (sceneConfigData != null)
                return string.Format("scenemap/{0}/scene_data.ab", sceneConfigData.scenedataname);
            return string.Format("scenemap/{0}/scene_data.ab", sceneID);
        }

        public string GetAreaRegionDataName(int sceneID)
        {
            var sceneConfigData = sceneConfig.Get(sceneID);
            if (sceneConfigData != null)
                return string.Format("scenemap/{0}/arearegion_data.ab", sceneConfigData.scenedataname);
            return string.Format("scenemap/{0}/arearegion_data.ab", sceneID);
        }

        public string GetClientAreaTriggerName(int sceneID)
        {
            return string.Format("scenemap/{0}/seareatriggerroot.ab", sceneID);
        }

        /// <summary>
        /// Unlike the int overload, this one ends in config.ab rather than config.bytes.
        /// </summary>
        public string GetSceneFileName(string sceneName)
        {
            return string.Format("scenemap/{0}/config.ab", sceneName);
        }

        public sceneconfig GetCurrentSceneConfig()
        {
            if (mCurrentSceneConfig == null)
                return null;
            return sceneConfig.Get((int)mCurrentSceneConfig.Scene_id);
        }

        public bool GetCurSceneEffectSwitch()
        {
            if (mCurrentSceneConfig == null)
                return false;
            var config = sceneConfig.Get((int)mCurrentSceneConfig.Scene_id);
            if (config == null) return false;
            return config.effect_switch;
        }


        public RawDataIntDictionary<sceneconfig> sceneConfig;
        public RawDataIntDictionary<teleportconfig> Teleportconfig;
        public RawDataIntDictionary<camera_config> cameraConfig;
        public camera_config CurrentSceneCameraConfig;


        /// <summary>
        /// Looks up key 0 in each table with the warning flag off and drops the result, so the
        /// calls are made only for their effect on the tables.
        /// </summary>
        public void InitConfig()
        {
            sceneConfig.Get(0, false);
            Teleportconfig.Get(0, false);
            cameraConfig.Get(0, false);
        }

        public sceneconfig GetSceneConfig(int sceneID)
        {
            var config = sceneConfig.Get(sceneID);
            return config;
        }

    }
}
