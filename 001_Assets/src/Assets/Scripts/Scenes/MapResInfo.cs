/*
 * Holds the per-map scene pieces that MapManager reads: nav, light, static and obstacle roots,
 * trigger and jump-point managers, and the ground effect lists. Awake fills the effect lists from
 * a JSON asset when one is assigned. If no fog list results, it records the current render fog as
 * a single entry. LOD switching turns off the roots below the chosen index, and LoadChildMap loads
 * child scenes additively one after another. That loading can re-find the static root by name once
 * a child scene is in.
 */
using AreaTriggers;

using GameLogic;

using UnityEngine;
using UnityEngine.AI;
using System.Collections;

namespace SceneMap
{
    /// <summary>
    /// 获得场景的相关资源
    /// </summary>
    public class MapResInfo : MonoBehaviour
    {
        [AdvancedInspector.Inspect(Priority = 1)]
        [AdvancedInspector.Group("场景信息")]
        [AdvancedInspector.Descriptor(Name = "场景名称")]
        public string _mapName = "mapName";

        [AdvancedInspector.Inspect(Priority = 4)]
        [AdvancedInspector.Group("场景组件")]
        [AdvancedInspector.Descriptor(Name = "导航面根节点")]
        public GameObject _navRoot;

        [AdvancedInspector.Inspect(Priority = 8)]
        [AdvancedInspector.Group("场景组件")]
        [AdvancedInspector.Descriptor(Name = "实时灯光根节点")]
        public GameObject _runtimeLightRoot;

        [AdvancedInspector.Inspect(Priority = 9)]
        [AdvancedInspector.Group("场景组件")]
        [AdvancedInspector.Descriptor(Name = "场景静态资源根节点(ThiMapOnly")]
        public GameObject _thisMapOnly;

        [AdvancedInspector.Inspect(Priority = 12)]
        [AdvancedInspector.Group("场景组件")]
        [AdvancedInspector.Descriptor(Name = "场景跳跃点管理器")]
        public TrainsServerCenter _trainServerCenter;

        [AdvancedInspector.Inspect(Priority = 13)]
        [AdvancedInspector.Group("场景组件")]
        [AdvancedInspector.Descriptor(Name = "客户端区域触发器")]
        public AreaTriggerManager _areaTriggerMgr;

        [AdvancedInspector.Inspect(Priority = 14)]
        [AdvancedInspector.Group("场景组件")]
        [AdvancedInspector.Descriptor(Name = "电影摄像机节点")]
        public GameObject _movieCamRoot;

        [AdvancedInspector.Inspect(Priority = 15)]
        [AdvancedInspector.Group("场景组件")]
        [AdvancedInspector.Descriptor(Name = "选择性障碍节点")]
        public GameObject _selectiveObstacleRoot;

        [AdvancedInspector.Inspect(Priority = 3)]
        [AdvancedInspector.Group("场景配置")]
        [AdvancedInspector.Descriptor(Name = "区域雾")]
        public System.Collections.Generic.List<Ground_FogEffectConfig> _Ground_FogEffectConfig;

        [AdvancedInspector.Inspect(Priority = 3)]
        [AdvancedInspector.Group("场景配置")]
        [AdvancedInspector.Descriptor(Name = "前景特效")]
        public System.Collections.Generic.List<Ground_CameraEffectConfig> _Ground_CameraEffectConfig;

        [AdvancedInspector.Inspect(Priority = 3)]
        [AdvancedInspector.Group("场景配置")]
        [AdvancedInspector.Descriptor(Name = "跑动特效")]
        public System.Collections.Generic.List<Ground_RunEffectConfig> _Ground_RunEffectConfig;

        [AdvancedInspector.Inspect(Priority = 3)]
        [AdvancedInspector.Group("场景配置")]
        [AdvancedInspector.Descriptor(Name = "环境BGM")]
        public System.Collections.Generic.List<Ground_EnvirBGMEffectConfig> _Ground_EnvirBGMEffectConfig;
        [AdvancedInspector.Inspect(Priority = 3)]
        [AdvancedInspector.Group("场景配置")]
        [AdvancedInspector.Descriptor(Name = "环境音效")]
        public System.Collections.Generic.List<Ground_EnvirSoundEffectConfig> _Ground_EnvirSoundEffectConfig;
        [AdvancedInspector.Inspect(Priority = 3)]
        [AdvancedInspector.Group("场景配置")]
        [AdvancedInspector.Descriptor(Name = "环境声音")]
        public System.Collections.Generic.List<Ground_EnvirVoiceEffectConfig> _Ground_EnvirVoiceEffectConfig;

        [AdvancedInspector.Inspect(Priority = 3)]
        [AdvancedInspector.Group("场景配置")]
        [AdvancedInspector.Descriptor(Name = "配置文件")]
        public TextAsset GroundEventConfigAsset;

        [AdvancedInspector.Inspect(Priority = 3)]
        [AdvancedInspector.Group("运行时")]
        [AdvancedInspector.Descriptor(Name = "配置文件")]
        public Transform[] SceneLODRoot;
        
        /// <summary>
        /// Child scenes loaded by LoadChildMap. IsDone is true only when there are none.
        /// </summary>
        public ChildScene[] m_ChildScenes;

        public bool IsDone
        {
            get
            {
                return (m_ChildScenes == null || m_ChildScenes.Length == 0);
            }
        }

        [AdvancedInspector.Inspect(Priority = 3)]
        [AdvancedInspector.Group("场景配置")]
        [AdvancedInspector.Descriptor(Name = "添加当前雾设置")]
        void AddCurFogConfig()
        {
            if (_Ground_FogEffectConfig == null)
            {
                _Ground_FogEffectConfig = new System.Collections.Generic.List<Ground_FogEffectConfig>();
            }

            Ground_FogEffectConfig fogconfig = new Ground_FogEffectConfig();
            // The new entry's ID is the list count before adding, so IDs run 0, 1, 2 in insertion
            // order.
            fogconfig.ID = _Ground_FogEffectConfig.Count;
            fogconfig.startDistance = RenderSettings.fogStartDistance;
            fogconfig.endDistance = RenderSettings.fogEndDistance;
            Color color = RenderSettings.fogColor;
            fogconfig.fogColor_r = color.r;
            fogconfig.fogColor_g = color.g;
            fogconfig.fogColor_b = color.b;
            fogconfig.fogColor_a = color.a;
            _Ground_FogEffectConfig.Add(fogconfig);
        }

        void Awake()
        {
            if (GroundEventConfigAsset != null)
            {
                // When the asset is assigned, all six effect lists are replaced with its contents,
                // including any lists set in the inspector.
                GroundEventConfing config = JsonUtility.FromJson<GroundEventConfing>(GroundEventConfigAsset.text);
                _Ground_FogEffectConfig = config._Ground_FogEffectConfig;
                _Ground_CameraEffectConfig = config._Ground_CameraEffectConfig;
                _Ground_RunEffectConfig = config._Ground_RunEffectConfig;
                _Ground_EnvirBGMEffectConfig = config._Ground_EnvirBGMEffectConfig;
                _Ground_EnvirSoundEffectConfig = config._Ground_EnvirSoundEffectConfig;
                _Ground_EnvirVoiceEffectConfig = config._Ground_EnvirVoiceEffectConfig;
            }
            // When the config leaves fog unset, the current RenderSettings fog becomes entry 0, so
            // the fog list is never null after Awake.
            if (_Ground_FogEffectConfig == null)
                AddCurFogConfig();
            Debug.LogFormat("成功加载场景 {0}", _mapName);
        }

        void OnDestroy()
        {
        }

        [AdvancedInspector.Inspect]
        public void TestLOD()
        {
            // Builds the roots from _thisMapOnly when none are set, then applies the LOD field.
            if (SceneLODRoot == null || SceneLODRoot.Length == 0)
            {
                InitializeLOD();
            }
            SetLOD(LOD);
        }

        public void SetLOD(int index)
        {
            // An index outside the array is ignored and leaves every root as it was.
            if (index < 0 || index >= SceneLODRoot.Length)
            {
                return;
            }
            // Roots below the index are turned off and the rest on. With three roots, index 1
            // turns LOD1 off and LOD2 and LOD3 on.
            for (int i = 0; i < index; i++)
            {
                Transform node = SceneLODRoot[i];
                if (node)
                {
                    node.gameObject.SetActive(false);
                }
            }
            for (int i = index; i < SceneLODRoot.Length; i++)
            {
                Transform node = SceneLODRoot[i];
                if (node)
                {
                    node.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// LOD index that TestLOD applies.
        /// </summary>
        public int LOD = 0;
        public void InitializeLOD()
        {
            if (_thisMapOnly != null)
            {
                // Children named LOD1 to LOD3 are looked up under _thisMapOnly. A missing child is
                // stored as null and skipped by SetLOD.
                SceneLODRoot = new Transform[3] {
                    _thisMapOnly.transform.Find("LOD1"),
                    _thisMapOnly.transform.Find("LOD2"),
                    _thisMapOnly.transform.Find("LOD3")
                };
            }
        }
        //编辑器下的障碍开启
        public void EnableNavMeshObstacle()
        {
            // Turns on the GameObject of each NavMeshObstacle that GetComponentsInChildren returns
            // under the nav root.
            NavMeshObstacle[] obstacles = _navRoot.GetComponentsInChildren<NavMeshObstacle>();
            for (int i = 0; i < obstacles.Length; i++)
            {
                obstacles[i].gameObject.SetActive(true);
            }
        }

        public IEnumerator LoadChildMap()
        {
            for (int i = 0; i < m_ChildScenes.Length; i++)
            {
                ChildScene info = m_ChildScenes[i];

                // Each child scene is loaded additively and awaited before the next one starts, so
                // the scenes load in array order.
                yield return UnityCommon.SharedSingletonBehaviour<SceneLoader>.Instance.DOLoadScene(info.abname, info.scenename, info.isMainScene, UnityEngine.SceneManagement.LoadSceneMode.Additive, null);

                if (info.PostLoadOperation != null)
                {
                    // Waits one frame after the load before running the post-load operations.
                    yield return null;
                    for (int j = 0; j < info.PostLoadOperation.Length; j++)
                    {
                        ChildSceneOp operation = info.PostLoadOperation[j];
                        if (operation == ChildSceneOp.eSetThisMapOnly)
                        {
                            // GameObject.Find searches every loaded scene and matches only active
                            // objects, so an inactive ThisMapOnly leaves _thisMapOnly null.
                            _thisMapOnly = GameObject.Find("ThisMapOnly");
                        }
                    }
                }
            }
        }
    }
}
