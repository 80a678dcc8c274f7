/*
 * Spawns pooled HUD elements for scene targets, places each under the main canvas or a sub-canvas,
 * and holds per-entity-type HUD display conditions. On Awake, HUDCanvas turns the inspector's
 * key/prefab list into a lookup dictionary and registers each distinct prefab once with a spawn
 * pool, then sets up canvas sorting. Linking and preloading look up a config by key, falling back
 * to key 1, then spawn from the pool and parent the result. HUDCanvasConditionConfig copies its
 * display timings into static HUDComponent fields on Awake and forwards refresh, enable and reset
 * calls to the condition assets matching an entity type. Both classes expose the last awakened
 * instance through a static property, so their static calls depend on Awake having run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PoolSystem;

public class HUDCanvas : MonoBehaviour
{

    [SerializeField]
    public GameObject HUDBuildPrefab;

    [SerializeField]
    public List<GameObject> HUDHomeIconPrefab;

    /// <summary>
    /// Sub-canvases indexed by a config's canvasIndex; any non-negative index must fall inside this
    /// array, or parenting throws.
    /// </summary>
    public Transform[] m_HUDSubCanvas;

    [SerializeField]
    public float yOffset = 16f;
    [SerializeField]
    public float ZoomFacter = 8f;

    [AdvancedInspector.Descriptor(Name = "实体类型和prefab index配对")]

    [SerializeField]
    public List<EntityKeyGameObjectValue> HUDPrefabIDList = new List<EntityKeyGameObjectValue>();
    /// <summary>
    /// Filled in Awake from HUDPrefabIDList and grown at runtime whenever an unknown key is
    /// resolved to the key 1 config.
    /// </summary>
    protected Dictionary<int, HUDPrefabConfig> HUDPrefabIDMapping = new Dictionary<int, HUDPrefabConfig>();

    public static HUDCanvas Instance { get { return s_Instance; } }

    private static HUDCanvas s_Instance;
    private Transform this_transform;

    public SpawnPool mSpawnPool;


    void OnEnable()
    {
    }

    [Serializable]
    public class EntityKeyGameObjectValue
    {
        public int key;
        public GameObject go;
        /// <summary>
        /// A negative value parents the spawned HUD directly under this canvas instead of under a
        /// sub-canvas.
        /// </summary>
        public int canvasIndex = -1;
    }

    public struct HUDPrefabConfig
    {
        public Transform prefab;
        public int canvasIndex;
    }

    void Awake()
    {
        this_transform = transform;
        s_Instance = this;

        string poolName = "#HUDHeadOver";
        mSpawnPool = PoolManager.GetSpawnPool(poolName);

        // Several keys may share one prefab; the set makes sure each prefab's pool is created only
        // once, while every key still gets its own mapping entry.
        HashSet<Transform> set = new HashSet<Transform>();
        for (int i = 0; i < HUDPrefabIDList.Count; i++)
        {
            EntityKeyGameObjectValue tmp = HUDPrefabIDList[i];
            Transform p = tmp.go.transform;
            var conf = new HUDPrefabConfig(){prefab=p,canvasIndex=tmp.canvasIndex};
            // Dictionary.Add throws on a repeated key, so each key may appear only once in
            // HUDPrefabIDList.
            HUDPrefabIDMapping.Add(tmp.key, conf);
            if(set.Contains(p))
            {
                continue;
            }
            set.Add(p);
            var prefabPool = SpawnPoolCreator.CreateNOOPPrefabPool(p);
            prefabPool.prefabPoolName = p.name;

            mSpawnPool.SetupPrefabPool(prefabPool);
            mSpawnPool.CreatePrefabPool(prefabPool);
        }
        // The list is dropped once it has been copied into the dictionary, so any later reads of
        // HUDPrefabIDList see null.
        HUDPrefabIDList = null;

        Canvas myCanvas = GetComponent<Canvas>();
        if (myCanvas)
        {
            myCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            GameObject go = GameObject.FindGameObjectWithTag("UI_Camera");
            if (go != null)
            {
                myCanvas.worldCamera = go.GetComponent<Camera>();
            }
            myCanvas.sortingLayerName = "CanvasBottom";
        }

        // Every element must be assigned, because GetComponent on a null entry throws.
        for (int i = 0; i < m_HUDSubCanvas.Length; i++)
        {
            Canvas anchorCanvas = m_HUDSubCanvas[i].GetComponent<Canvas>();
            if (anchorCanvas != null)
            {

                anchorCanvas.sortingLayerName = "CanvasBottom";
            }
        }

    }

    private HUDComponent _LinkActor(HUDComponent.HUDComponentTarget target, int index)
    {
        HUDPrefabConfig config;
        // An unknown index falls back to key 1's config and is cached under the index, so later
        // lookups skip the fallback. If key 1 is also missing, config stays default, with a null
        // prefab and canvasIndex 0.
        if (!HUDPrefabIDMapping.TryGetValue(index, out config))
        {
            HUDPrefabIDMapping.TryGetValue(1, out config);
            HUDPrefabIDMapping.Add(index, config);
        }

        var t = mSpawnPool.Spawn(config.prefab);
        HUDComponent ret = PooledAsset.Create<HUDComponent>(mSpawnPool, t);
        // For example, canvasIndex -1 parents under this canvas and 2 parents under
        // m_HUDSubCanvas[2]; passing false to SetParent keeps the local transform values rather
        // than the world position.
        if (config.canvasIndex < 0)
        {
            ret.transform.SetParent(this_transform, false);
        }
        else
        {
            ret.transform.SetParent(m_HUDSubCanvas[config.canvasIndex].transform, false);
        }
        ret.GetComponent<HUDComponent>().SetTarget(target);
        return ret;
    }

    public static HUDComponent LinkHUDTarget(HUDComponent.HUDComponentTarget target, int index)
    {
        return s_Instance._LinkActor(target, index);
    }

    /// <summary>
    /// The SceneObject argument is passed where a HUDComponentTarget is expected, so the two types
    /// must be convertible.
    /// </summary>
    public static HUDComponent LinkActor(GameLogic.SceneObject target, int index)
    {
        HUDComponent ret = s_Instance._LinkActor(target, index);
        return ret;
    }

    public static void UnLinkActor(HUDComponent comp)
    {
        s_Instance._UnLinkActor(comp);
    }

    /// <summary>
    /// Clearing the target is all this method does; the component is not despawned here.
    /// </summary>
    private void _UnLinkActor(HUDComponent comp)
    {
        comp.SetTarget(null);
    }

    public void Resume()
    {
        gameObject.SetActive(true);
    }
    public void Pause()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Warms the pool by spawning count instances and then despawning them all, so later links can
    /// reuse them; a count of zero or less does nothing. No target is set on these instances.
    /// </summary>
    public void PreloadHUD(int typeIndex, int count)
    {
        List<HUDComponent> list = new List<HUDComponent>();

        for (int i = 0; i < count; i++)
        {
            HUDPrefabConfig config;
            if (!HUDPrefabIDMapping.TryGetValue(typeIndex, out config))
            {
                HUDPrefabIDMapping.TryGetValue(1, out config);
                HUDPrefabIDMapping.Add(typeIndex, config);
            }

            var t = mSpawnPool.Spawn(config.prefab);
            HUDComponent ret = PooledAsset.Create<HUDComponent>(mSpawnPool, t);
            if (config.canvasIndex < 0)
            {
                ret.transform.SetParent(this_transform, false);
            }
            else
            {
                ret.transform.SetParent(m_HUDSubCanvas[config.canvasIndex].transform, false);
            }
            list.Add(ret);
        }
        // Despawning waits until every instance has been spawned, so the first loop never gets
        // back an instance it has just returned.
        for(int i=0;i<list.Count;i++)
        {
            list[i].Despawn();
        }
        list = null;
    }
}

namespace VELNOZO
{
    public class HUDCondtionSwitch
    {
        public HUDConditionType type;
        public bool enable;
    }

    public class HUDCanvasConditionConfig : MonoBehaviour
    {
        private static HUDCanvasConditionConfig s_Instance;

        [SerializeField]
        public int GoodEvilThresholdToRed = 5;

        [SerializeField]
        public List<HUDConditionAsset> HUDConditionGroupConfig = new List<HUDConditionAsset>();

        [SerializeField]
        public float HPDisplayTime = 1.5f;

        [SerializeField]
        public float NameDisplayTime = 1.5f;

        [SerializeField]
        public float FadeOutTime = 0.5f;

        public static HUDCanvasConditionConfig Instance { get { return s_Instance; } }
        /// <summary>
        /// The timings are copied once, so changing these fields after Awake no longer affects
        /// HUDComponent.
        /// </summary>
        void Awake()
        {
            s_Instance = this;
            HUDComponent.hp_display_delay = this.HPDisplayTime;
            HUDComponent.name_display_delay = this.NameDisplayTime;
            HUDComponent.fadout_delay = this.FadeOutTime;
        }
        public void RefreshHUDCondition()
        {
            Dictionary<long, GameLogic.Creature> all = GameLogic.EntityManager.Instance.Entities;
            foreach (var pair in all)
            {
                GameLogic.Creature creature = pair.Value;
                RefreshHUDCondition(creature);
            }
        }
        /// <summary>
        /// Only the first asset whose entityType matches is applied; a creature whose type has no
        /// matching asset is left unchanged.
        /// </summary>
        public void RefreshHUDCondition(GameLogic.Creature so)
        {
            var type = so.EntityType;
            for (int i = 0; i < HUDConditionGroupConfig.Count; i++)
            {
                HUDConditionAsset asset = HUDConditionGroupConfig[i];
                if (type == asset.entityType)
                {
                    asset.Apply(so);
                    break;
                }
            }
        }
        /// <summary>
        /// Every switch is applied in list order to the first matching asset only; later assets
        /// with the same entity type are ignored.
        /// </summary>
        public void EnableHUDNameCondition(ConfigData.eEntityType entityType, List<HUDCondtionSwitch> switchs)
        {
            for (int i = 0; i < HUDConditionGroupConfig.Count; i++)
            {
                HUDConditionAsset asset = HUDConditionGroupConfig[i];
                if (entityType == asset.entityType)
                {
                    for (int j = 0; j < switchs.Count; j++)
                    {
                        HUDCondtionSwitch sw = switchs[j];
                        asset.EnableHUDNameCondition(sw);
                    }
                    break;
                }
            }
        }
        public void EnableHUDHpbarCondition(ConfigData.eEntityType entityType, List<HUDCondtionSwitch> switchs)
        {
            for (int i = 0; i < HUDConditionGroupConfig.Count; i++)
            {
                HUDConditionAsset asset = HUDConditionGroupConfig[i];
                if (entityType == asset.entityType)
                {
                    for (int j = 0; j < switchs.Count; j++)
                    {
                        HUDCondtionSwitch sw = switchs[j];
                        asset.EnableHUDHpbarCondition(sw);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Unlike the enable methods, this resets every asset, whatever its entity type.
        /// </summary>
        public void ResetHUDCondition()
        {
            for (int i = 0; i < HUDConditionGroupConfig.Count; i++)
            {
                HUDConditionAsset asset = HUDConditionGroupConfig[i];
                asset.ResetHUDCondition();
            }
        }
    }
}
