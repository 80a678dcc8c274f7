// summary: public instance management for some prefabs
using GameEffects;
using System;
using System.Collections.Generic;
using UnityEngine;
using PoolSystem;
using GameLogic;
using AdvancedInspector;
using LuaInterface;


namespace Framework
{
    [AdvancedInspector]
    public class EntityStaticPrefabs : MonoBehaviour
    {
        /// <summary>
        /// Set by Awake; if there is more than one instance, the last to wake wins. Static
        /// accessors such as GetAnimatorGroupID need it set.
        /// </summary>
        static private EntityStaticPrefabs instance = null;
        static public EntityStaticPrefabs Instance { get { return instance; } }

        /// <summary>
        /// Index into GotoPrefabs, used by PreloadPrefabs and CreateGotoEffect.
        /// </summary>
        public int CurrentGotoPrefab = 0;
        /// <summary>
        /// Index into DirectionalPrefabs, used by CreateDirectionalEffect.
        /// </summary>
        public int CurrentDirectionalPrefab = 0;

        [Inspect]
        [SerializeField]
        [Descriptor("溶解噪音图")]
        [NoToLua]
        public Texture2D Texture2D_Reapper_Noise = null;

        [Inspect]
        [SerializeField]
        [Descriptor("淡出Grid图")]
        [NoToLua]
        public Texture2D Texture2D_AlphaGridTex = null;

        /// <summary>
        /// Fetched by name in Awake; each prefab pool inside it is named by its entry's list
        /// position.
        /// </summary>
        [HideInInspector]
        protected SpawnPool mClientDropObjectSpawnPool;
        [HideInInspector]
        protected SpawnPool mShadowNodeSpawnPool;


        [Inspect]
        [SerializeField]
        [Descriptor("动画延迟加载组")]
        protected ActorAnimator.AnimationGroupArray m_animationGroup = null;


        /// <summary>
        /// Instance made by PreloadPrefabs in Start and handed out by the first CreateGotoEffect
        /// call, after which the field is cleared.
        /// </summary>
        [Inspect]
        [SerializeField]
        [Descriptor("预加载的移动到目标特效")]
        protected GameObject preloadGoToEffect;


        [Inspect]
        [SerializeField]
        [Descriptor("阴影")]
        [NoToLua]
        public List<Transform> ShadowPrefabs = new List<Transform>();

        [Inspect]
        [SerializeField]
        [Descriptor("选中特效")]
        [NoToLua]
        public List<GameObject> SelectPrefabs = new List<GameObject>();

        [Inspect]
        [SerializeField]
        [Descriptor("目标点特效")]
        [NoToLua]
        public List<GameObject> GotoPrefabs = new List<GameObject>();

        [Inspect]
        [SerializeField]
        [Descriptor("角色脚底朝向指针")]
        [NoToLua]
        public List<GameObject> DirectionalPrefabs = new List<GameObject>();

        /// <summary>
        /// Drop prefabs keyed by id; entry 0 is the fallback for ids with no match, so the list
        /// must not be empty when CreateClientDropObject runs.
        /// </summary>
        [Inspect]
        [SerializeField]
        [Descriptor("客户端掉落物")]
        [NoToLua]
        public List< GameObjectIntPairing > ClientDropObject = new List< GameObjectIntPairing >();

        /// <summary>
        /// Makes a fresh, unpooled instance; the result is null when the prefab has no
        /// EntitySelector.
        /// </summary>
        public EntitySelector CreateSelectEffect(int index)
        {
            GameObject selectPrefab = SelectPrefabs[index];
            GameObject go = UnityEngine.GameObject.Instantiate(selectPrefab) as GameObject;
            EntitySelector result = go.GetComponent<EntitySelector>();

            return result;
        }

        /// <summary>
        /// The first call reuses the preloaded instance, which was made from CurrentGotoPrefab as
        /// it was in Start; later calls instantiate GotoPrefabs[CurrentGotoPrefab]. The preloaded
        /// instance sits under this object, which Start deactivates, so it stays inactive in the
        /// hierarchy until the caller reparents it.
        /// </summary>
        public RefHolderParticle CreateGotoEffect()
        {
            GameObject go = preloadGoToEffect;

            if (go == null)
            {
                GameObject gotoPrefab = GotoPrefabs[CurrentGotoPrefab];
                go = UnityEngine.GameObject.Instantiate(gotoPrefab) as GameObject;
            }
            else
            {
                go.SetActive(true);
                preloadGoToEffect = null;
            }

            RefHolderParticle result = go.GetComponent<RefHolderParticle>();

            return result;
        }

        public RefHolderParticle CreateDirectionalEffect()
        {
            GameObject directionPrefab = DirectionalPrefabs[CurrentDirectionalPrefab];
            GameObject go = UnityEngine.GameObject.Instantiate(directionPrefab) as GameObject;
            RefHolderParticle result = go.GetComponent<RefHolderParticle>();

            return result;
        }

        /// <summary>
        /// An index past the list logs an error and returns null, and so does a null slot;
        /// otherwise it spawns from the shadow pool set up in Awake.
        /// </summary>
        public ShadowNode CreateShadowNode(int index)
        {
            if (index >= ShadowPrefabs.Count)
            {
                UnityEngine.Debug.LogErrorFormat("unable to index shadow prefab {0}", index);
                return null;
            }

            Transform temp = ShadowPrefabs[index];

            if (temp != null)
            {
                Transform t = mShadowNodeSpawnPool.Spawn(temp);
                return PooledAsset.Create<ShadowNode>(mShadowNodeSpawnPool, t);
            }
            else
            {
                return null;
            }
        }

        public ClientDropObject CreateClientDropObject(int id)
        {
            Transform source = null;
            bool find = false;

            // Linear search; the first entry with a matching key wins.
            for (int i = 0; i < ClientDropObject.Count; i ++ )
            {
                if (ClientDropObject[i].key == id)
                {
                    source = ClientDropObject[i].go.transform;
                    find = true;
                    break;
                }
            }

            // Example: id 99 with no matching key falls back to ClientDropObject[0].
            if (!find)
            {
                id = 0;
                source = ClientDropObject[id].go.transform;
            }

            Transform t = mClientDropObjectSpawnPool.Spawn(source);
            return PooledAsset.Create<ClientDropObject>(mClientDropObjectSpawnPool, t);
        }

        void Awake()
        {
            instance = this;


            const string poolClientDropName = "#ClientDropObject";
            mClientDropObjectSpawnPool = PoolManager.GetSpawnPool(poolClientDropName);
            for (int i = 0; i < ClientDropObject.Count; ++i)
            {
                GameObjectIntPairing objPairing = ClientDropObject[i];

                GameObject go = objPairing.go;
                // Each drop prefab gets its own prefab pool named by its index, set up and then
                // created in the spawn pool, so later spawns can reuse instances.
                PrefabPool prefabPool = new PrefabPool(go.transform);
                prefabPool.prefabPoolName = i.ToString();
                mClientDropObjectSpawnPool.SetupPrefabPool(prefabPool);
                mClientDropObjectSpawnPool.CreatePrefabPool(prefabPool);
            }

            const string shadowPoolName = "#ShadowNode";
            mShadowNodeSpawnPool = PoolManager.GetSpawnPool(shadowPoolName);
            for (int i = 0; i < ShadowPrefabs.Count; ++i)
            {
                Transform goTemp = ShadowPrefabs[i];

                Transform go = goTemp as Transform;
                PrefabPool prefabPool = new PrefabPool(((Component)go).transform);
                prefabPool.prefabPoolName = i.ToString();
                mShadowNodeSpawnPool.SetupPrefabPool(prefabPool);
                mShadowNodeSpawnPool.CreatePrefabPool(prefabPool);
            }

            // Must run before GetAnimatorGroupID is called.
            m_animationGroup.Initialize();

            // Sets a global shader texture, seen by every shader that reads _AlphaGridTex.
            Shader.SetGlobalTexture("_AlphaGridTex", Texture2D_AlphaGridTex);
        }
        // Use this for initialization
        void Start()
        {
            // Preloading runs before deactivation, so the preloaded effect is created under a
            // parent that then becomes inactive.
            PreloadPrefabs();

            // Deactivating this object leaves the static Instance set, so the Create methods can
            // still be called through it.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Requires Awake to have run, because it reads the static instance and its initialized
        /// animation group.
        /// </summary>
        static public int GetAnimatorGroupID(int poseID, int actionID)
        {
            return EntityStaticPrefabs.instance.m_animationGroup.GetGroupID(poseID, actionID);
        }

        public void PreloadPrefabs()
        {
            GameObject gotoPrefab = GotoPrefabs[CurrentGotoPrefab];

            preloadGoToEffect = UnityEngine.GameObject.Instantiate(gotoPrefab) as GameObject;
            preloadGoToEffect.SetActive(false);
            preloadGoToEffect.transform.SetParent(transform);
        }
    }
}
