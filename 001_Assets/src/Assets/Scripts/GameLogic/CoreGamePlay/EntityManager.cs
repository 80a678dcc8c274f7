/*
 * Tracks the live creatures of the current scene, keyed by a long handle, and their network
 * attribute records, and drives their spawning, teleporting, lookup and removal. Factory methods
 * build each creature kind either from EntityPool or on a new GameObject. SpawnAndAddCreature then
 * runs the configured init steps and registers the creature through AddEntity, which also tracks
 * nearby door teleports, scene history and buffs. Removal goes through RemoveEntity, except that a
 * human player who is teleporting is parked in an out-of-AOI list until the teleport ends or the
 * scene is left. Game-mode, game-state and scene-map callbacks clear everything on exit. A queue
 * can spread InitVisible calls over LateUpdate ticks, and a two-level dictionary holds per-entity
 * client-side followers.
 */
using ActionSystem;
using ActorSystem;
using AdvancedInspector;
using Framework;
using GameState;
using GameState.AI;
using Newtonsoft.Json;
using PoolSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityCommon;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
    [AdvancedInspector.AdvancedInspector]
    public class EntityManager : EntityLookup, IGameModeListener, IGameStateListener, ISceneMapListener
    {
        /// <summary>
        /// Set true by AddToTeleports once the current scene has any teleport configs; while false,
        /// IsStandInTeleport rebuilds currentSceneTeleports from every live entity before testing.
        /// </summary>
        private bool bInitTeleports = false;

        #region 静态成员
        /// <summary>
        /// Static copy of m_inputMainPlane, made in Awake, so code without an instance reference
        /// can reach the collider; it stays null until Awake runs.
        /// </summary>
        public static BoxCollider mMainPlayerPlane;
        /// <summary>
        /// Set in Awake; the static helpers below dereference it without a null check, so they need
        /// an awake instance. AddAttr and GetAttr are the exceptions and return early instead.
        /// </summary>
        public static EntityManager Instance { get; private set; }
        #endregion

        #region 公共成员

        /// <summary>
        /// Teleport configs matched to door entities that are currently spawned. AddToTeleports and
        /// RemoveTeleports keep it in step with AddEntity and RemoveEntity, and InitTelports
        /// rebuilds it.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public List<ConfigData.teleportconfig> currentSceneTeleports = new List<ConfigData.teleportconfig>();

        /// <summary>
        /// Every added creature is reparented here. In Awake it becomes the transform of the
        /// EntityCullManager child object.
        /// </summary>
        public override Transform entityRoot
        {
            get { return m_entityRoot; }
        }
        #endregion

        #region 私有成员
        [SerializeField]
        [AdvancedInspector.Inspect]
        [LuaInterface.NoToLuaAttribute]
        public Transform DirectionPrefab;
        /// <summary>
        /// Assigned only in Awake, so entityRoot returns null before that.
        /// </summary>
        protected Transform m_entityRoot;

        /// <summary>
        /// Source for the static mMainPlayerPlane. Awake logs an error if this is left unassigned
        /// in the inspector.
        /// </summary>
        [AdvancedInspector.Group("客户端实体")]
        [AdvancedInspector.Inspect]
        public BoxCollider m_inputMainPlane;

        /// <summary>
        /// JSON text read by LoadModelConfig and deserialized into an EntityBodyPartLoadConfig; it
        /// must be assigned before StartupApplication runs.
        /// </summary>
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("客户端实体")]
        [AdvancedInspector.Descriptor("loadConfigTextAsset")]
        [SerializeField]
        public TextAsset m_loadConfigTextAsset;

        /// <summary>
        /// Added as a component and initialised in StartupApplication. KillAllEntities clears its
        /// mEntities, so that method needs StartupApplication to have run first.
        /// </summary>
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("客户端实体")]
        [AdvancedInspector.Descriptor("管理器")]
        [AdvancedInspector.ReadOnly]
        [LuaInterface.NoToLuaAttribute]
        public ClientEntityManager mClientEntityMgr;

        /// <summary>
        /// Attribute records by handle. AddEntity adds an entity's record only if the handle is not
        /// present yet, RemoveEntity drops it whether or not a creature existed, and
        /// CanEntityCreate overwrites it for a returning player.
        /// </summary>
        [Inspect]
        [LuaInterface.NoToLuaAttribute]
        public Dictionary<long, NetWorkUnit.entity_attr> mEntityAttrs = new Dictionary<long, NetWorkUnit.entity_attr>();

        /// <summary>
        /// Check interval passed to ClientEntityManager.Init; it is read only when
        /// StartupApplication runs.
        /// </summary>
        [AdvancedInspector.Group("客户端实体")]
        [AdvancedInspector.Descriptor("可见检查时间间隔")]
        [AdvancedInspector.Inspect]
        [LuaInterface.NoToLuaAttribute]
        public float mEntityChechDeltaTime = 0.2f;

        /// <summary>
        /// Radius passed to ClientEntityManager.Init together with the check interval, at startup
        /// only.
        /// </summary>
        [AdvancedInspector.Group("客户端实体")]
        [AdvancedInspector.Descriptor("可见半径")]
        [AdvancedInspector.Inspect]
        [LuaInterface.NoToLuaAttribute]
        public float mEntityChechRadiu = 20f;

        /// <summary>
        /// Fired with the handle at the end of RemoveEntity, only when a creature was actually
        /// removed; KillAllEntities does not fire it.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public OnEntityRemove mOnEntityRemoveEvent = new OnEntityRemove();

        [SerializeField]
        [Inspect]
        [Descriptor("换身体时需要恢复的动画ID")]
        [LuaInterface.NoToLuaAttribute]
        public List<int> RestoreAnimationWhenChangeBody = new List<int>();

        [SerializeField]
        [Inspect]
        [LuaInterface.NoToLuaAttribute]
        public Transform SpotLightPrefab;


        /// <summary>
        /// Followers per owning entity handle, then per caller-chosen key. A handle's inner
        /// dictionary is created lazily by CreateFollower and dropped only by DestroyAllFollower.
        /// </summary>
        protected Dictionary<long, Dictionary<int, ClientCreature>> m_entityFollowers = new Dictionary<long, Dictionary<int, ClientCreature>>();

        private float WeightCheckPassed = 0;
        public float WeightTickInterval = 0.1f;
        #endregion

        /// <summary>
        /// Protected so instances come only from the scene component. Awake, not this constructor,
        /// does the setup.
        /// </summary>
        protected EntityManager()
        {
        }

        /// <summary>
        /// Order matters here: Instance and the entity root must exist before GameModeManager
        /// registration, because the callbacks registered there use them. DontDestroyOnLoad keeps
        /// this manager and its EntityCullManager child alive across scene loads.
        /// </summary>
        void Awake()
        {
            IsRealWorld = true;
            DontDestroyOnLoad(this.gameObject);

            Instance = this;

            mMainPlayerPlane = m_inputMainPlane;
            if (mMainPlayerPlane == null)
            {
                Debug.LogError("Not Config MainPlayerPlaneColllier");
            }

            GameObject cullMgr = new GameObject("EntityCullManager");
            cullMgr.transform.SetParent(transform);
            cullMgr.AddComponent<EntityCullManager>();
            m_entityRoot = cullMgr.transform;
            recordingObjects = false;
            gameObject.layer = SceneDefault.LAYER_ACTOR;

            GameModeManager.Instance.RegisterControl(this);

            // 添加场景变化监听
            GameModeManager.Instance.AddSceneMapListener(this);

            gameObject.AddComponent<ActionEvalManagerGroup>();
        }


        /// <summary>
        /// Seconds between queued InitVisible calls. InitVisibleUpdate compares the accumulated
        /// time with this value, and SetInitVisibleInterval changes it at runtime.
        /// </summary>
        [Inspect]
        [LuaInterface.NoToLuaAttribute]
        public float initVisibleInterval = 0.1f;

        /// <summary>
        /// When false, FilterWantQueueVisible always refuses, so SpawnCreature calls InitVisible at
        /// once for every creature.
        /// </summary>
        [Inspect]
        protected bool isQueueInitVisible = false;
        /// <summary>
        /// Time gathered by InitVisibleUpdate since the last dequeue. It only advances while the
        /// queue is non-empty and resets to zero on each dequeue.
        /// </summary>
        [Inspect]
        protected  float minitVisibleInterval = 0.0f;//处理不可见计时

        /// <summary>
        /// Entity type numbers whose visibility setup is deferred to the queue.
        /// SetQueueVisibleFilterTypes only appends, so duplicates and old entries remain.
        /// </summary>
        [Inspect]
        protected List<int> queueVisibleFilterTypes = new List<int>();

        /// <summary>
        /// Creatures waiting for InitVisible. Leaving the game state, quitting or leaving a mode
        /// clears it; in that case the dropped creatures never get InitVisible from this path.
        /// </summary>
        [Inspect]
        protected Queue<Creature>  initVisibleQueue = new Queue<Creature>();

        /// <summary>
        /// Per-frame work is delegated to the base class's Update_Impl; the queued visibility work
        /// runs separately in LateUpdate.
        /// </summary>
        protected override void Update()
        {
            Update_Impl();
        }
        /// <summary>
        /// Clearing the shared attachment config makes LoadModelConfig reload it for the next
        /// manager. Entities are killed immediately, with no removal events or deferral checks.
        /// </summary>
        void OnDestroy()
        {
            ActorModelBuilder.s_attachmentConfig.Clear();
            KillAllEntities();
        }
        /// <summary>
        /// Loads the body-part and attachment config only once per process lifetime of the static
        /// table. If s_attachmentConfig already has entries, the whole method does nothing.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void LoadModelConfig()
        {
            if (ActorModelBuilder.s_attachmentConfig.Count == 0)
            {
                // m_loadConfigTextAsset must be assigned, because its text is read without a null
                // check.
                EntityBodyPartLoadConfig cfg = JsonConvert.DeserializeObject<EntityBodyPartLoadConfig>(m_loadConfigTextAsset.text);

                ActorModelBuilder.SetupBodyParts();
                ActorModelBuilder.LoadBodyConfig(cfg.bodyConfig);
                for (int i = 0;i < cfg.loadConfig.Count; ++i)
                {
                    var file = cfg.loadConfig[i];
                    // A bodyPart equal to eBodyParts.Max marks a common attachment file rather
                    // than a file for one specific part. Every other value is cast straight to
                    // eBodyParts.
                    if (file.bodyPart == (int)eBodyParts.Max)
                    {
                         ActorModelBuilder.LoadCommomAttachConfig(file.bodyFile);
                    }
                    else
                    {
                        ActorModelBuilder.LoadConfig((eBodyParts)file.bodyPart, file.bodyFile);
                    }
                }
                // Redirects are applied after all part files have loaded, so both parts of each
                // pair already have their config when RedirectConfig runs.
                for (int i = 0; i < cfg.redirect.Count; ++i)
                {
                    var file = cfg.redirect[i];
                    ActorModelBuilder.RedirectConfig((eBodyParts)file.bodyPart0, (eBodyParts)file.bodyPart1);
                }
                ActorModelBuilder.LoadWingShowConfig();
                ActorModelBuilder.LoadZhiBaoConfig();
                ActorModelBuilder.LoadHaloConfig();
                ActorModelBuilder.LoadRuneConfig();
            }
        }

        /// <summary>
        /// Linear scan over every live entity: any creature whose current target is the given
        /// handle has its target reset to 0. Several creatures can be cleared in one call.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void ClearCurrentTarget(long handle)
        {
            foreach (var kv in m_Entities)
            {
                Creature c = kv.Value;
                if (c.CurrentTargetHandle == handle)
                {
                    c.SetCurrentTarget(0, true);
                }
            }
        }

        /// <summary>
        /// Returns -1 when the handle is unknown; otherwise it returns whatever the creature's own
        /// PlayEffect returns.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public int PlayEffect(long handle, string hangPoint,int effectID)
        {
            Creature cc = null;
            if (m_Entities.TryGetValue(handle, out cc))
            {
                return cc.PlayEffect(hangPoint, effectID, true);
            }
            return -1;
        }

        /// <summary>
        /// Squared-distance search for the nearest other creature whose Collider2DFlag shares a bit
        /// with the typo mask. sqrDistance is an exclusive upper bound. For example, with
        /// sqrDistance 25, a target at squared distance 16 wins, and one at exactly 25 does not. On
        /// return, distance is -1 if the source handle is unknown, stays at sqrDistance with a null
        /// result if nothing qualifies, and otherwise holds the winner's squared distance.
        /// </summary>
        public Creature FindClosestEntity(long handle, int typo, float sqrDistance, out float distance)
        {
            Creature src = null;
            distance = -1.0f;
            Creature found_dst = null;
            if (m_Entities.TryGetValue(handle, out src))
            {
                distance = sqrDistance;
                foreach (var kv in m_Entities)
                {
                    Creature dst = kv.Value;
                    if (src == dst)
                        continue;
                    if ((dst.Collider2DFlag & typo) != 0)
                    {
                        float d = (src.transform.position - dst.transform.position).sqrMagnitude;
                        if (d < distance)
                        {
                            distance = d;
                            found_dst = kv.Value;
                        }
                    }
                }
            }
            return found_dst;
        }

        /// <summary>
        /// 查找最近的可以被锁定的目标
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public Creature FindClosestSelectableEntity(long handle, int typo, float sqrDistance, out float distance)
        {
            // Same search as FindClosestEntity, but creatures with IsSelectable false are skipped
            // before the mask test. RemoveEntity clears that flag, so a creature being removed is
            // never chosen.
            Creature src = null;
            distance = -1.0f;
            Creature found_dst = null;
            if (m_Entities.TryGetValue(handle, out src))
            {
                distance = sqrDistance;
                foreach (var kv in m_Entities)
                {
                    Creature dst = kv.Value;
                    if (src == dst)
                        continue;
                    if (!dst.IsSelectable)
                        continue;
                    if ((dst.Collider2DFlag & typo) != 0)
                    {
                        float d = (src.transform.position - dst.transform.position).sqrMagnitude;
                        if (d < distance)
                        {
                            distance = d;
                            found_dst = kv.Value;
                        }
                    }
                }
            }
            return found_dst;
        }

        /// <summary>
        /// Nearest-match search that filters on an exact EntityID instead of a bitmask. The
        /// distance out value follows the same -1 and sqrDistance conventions as FindClosestEntity.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public Creature FindClosestEntityByID(long handle, int entityID, float sqrDistance, out float distance)
        {
            Creature src = null;
            distance = -1.0f;
            Creature found_dst = null;
            if (m_Entities.TryGetValue(handle, out src))
            {
                distance = sqrDistance;
                foreach (var kv in m_Entities)
                {
                    Creature dst = kv.Value;
                    if (src == dst) continue;
                    if (dst.EntityID == entityID)
                    {
                        float d = (src.transform.position - dst.transform.position).sqrMagnitude;
                        if (d < distance)
                        {
                            distance = d;
                            found_dst = kv.Value;
                        }
                    }
                }
            }
            return found_dst;
        }

        /// <summary>
        /// Nearest-match search filtered by entity type; the int argument is cast to
        /// ConfigData.eEntityType without a range check.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public Creature FindClosestEntityByType(long handle, int type, float sqrDistance, out float distance)
        {
            Creature src = null;
            distance = -1.0f;
            Creature found_dst = null;
            ConfigData.eEntityType entitytype = (ConfigData.eEntityType)type;
            if (m_Entities.TryGetValue(handle, out src))
            {
                distance = sqrDistance;
                foreach (var kv in m_Entities)
                {
                    Creature dst = kv.Value;
                    if(dst.EntityType != entitytype) continue;
                    if (src == dst) continue;

                    float d = (src.transform.position - dst.transform.position).sqrMagnitude;
                    if (d < distance)
                    {
                        distance = d;
                        found_dst = kv.Value;
                    }
                }
            }
            return found_dst;
        }

        /// <summary>
        /// Collects, rather than picks the nearest, every other creature of the type. A sqrDistance
        /// of exactly -1 means no range limit. Otherwise only squared distances strictly below it
        /// qualify. Matches are inserted at index 0, so they end up in reverse enumeration order.
        /// The list is not cleared first, so earlier contents stay at the end.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void FindClosestEntitiesByType_All(long handle, ConfigData.eEntityType entityType, ref List<Creature> result, float sqrDistance = -1.0f)
        {
            Creature src = null;
            float dis = -1.0f;
            Creature found_dst = null;
            if (m_Entities.TryGetValue(handle, out src))
            {
                dis = sqrDistance;
                foreach (var kv in m_Entities)
                {
                    Creature dst = kv.Value;
                    if (src == dst) continue;
                    if (dst.EntityType == entityType)
                    {
                        // Exact float comparison with the -1 default: any other negative value
                        // admits nothing, because a squared distance is never below zero.
                        if (sqrDistance == -1.0f)
                        {
                            found_dst = kv.Value;
                            result.Insert(0, found_dst);
                        }
                        else
                        {
                            float d = (src.transform.position - dst.transform.position).sqrMagnitude;
                            if (d < sqrDistance)
                            {
                                dis = d;
                                found_dst = kv.Value;
                                result.Insert(0, found_dst);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown handle instead of throwing.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        internal NetWorkUnit.entity_attr FindAttr(long handle)
        {
            NetWorkUnit.entity_attr attr;
            if (mEntityAttrs.TryGetValue(handle, out attr))
                return attr;
            return null;
        }

        /// <summary>
        /// Does nothing before Awake. Dictionary.Add throws if the handle is already present, so a
        /// second record for the same handle must go through RemoveEntity first.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public static void AddAttr(NetWorkUnit.entity_attr attr)
        {
            if (Instance == null)
                return;
            Instance.mEntityAttrs.Add(attr.handle, attr);
        }

        [LuaInterface.NoToLuaAttribute]
        public static NetWorkUnit.entity_attr GetAttr(long handle)
        {
            if (Instance == null)
                return null;
            return Instance.FindAttr(handle);
        }
        /// <summary>
        /// Pooled creation. Unlike the other pooled factories, it copies attr.name onto the object.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public static Monster CreateMonster(NetWorkUnit.monster_attr attr)
        {
            // The pool op code picks which pool supplies the instance. OnCreate then binds it to
            // the server handle and type.
            Monster mm = EntityPool.CreateEntity<Monster>((UInt32)PoolOpCode.Monster);
            mm.name = attr.name;
            mm.OnCreate(attr.handle, attr.type);
            return mm;
        }

        /// <summary>
        /// Non-pooled creation: a fresh GameObject named after attr.name gets the HumanMonster
        /// component. The same pattern is used by the collectable, player pet, NPC, map object and
        /// local player factories.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public static HumanMonster CreateHumanMonster(NetWorkUnit.monster_attr attr)
        {
            GameObject go = new GameObject();
            go.name = attr.name;
            HumanMonster mm = go.AddComponent<HumanMonster>();
            mm.OnCreate(attr.handle, attr.type);
            return mm;
        }

        [LuaInterface.NoToLuaAttribute]
        public static CollectableCreature CreateCollectableCreature(NetWorkUnit.monster_attr attr)
        {
            GameObject go = new GameObject();
            go.name = attr.name;
            CollectableCreature cc = go.AddComponent<CollectableCreature>();
            cc.OnCreate(attr.handle, attr.type);
            return cc;
        }

        [LuaInterface.NoToLuaAttribute]
        public static PlayerPet CreatePlayerPet(NetWorkUnit.monster_attr attr)
        {
            GameObject go = new GameObject();
            go.name = attr.name;
            PlayerPet pp = go.AddComponent <PlayerPet>();
            pp.OnCreate(attr.handle, attr.type);
            return pp;
        }

        [LuaInterface.NoToLuaAttribute]
        public static OtherPet CreateOtherPet(NetWorkUnit.monster_attr attr)
        {
            // Pooled like Monster, but the object is not renamed, so it keeps whatever name the
            // pool gives it.
            OtherPet op = EntityPool.CreateEntity<OtherPet>((UInt32)PoolOpCode.OtherPet);
            long handle = attr.handle;
            op.OnCreate(attr.handle, attr.type);
            return op;
        }

        [LuaInterface.NoToLuaAttribute]
        public static SceneTrap CreateSceneTrap(NetWorkUnit.monster_attr attr)
        {
            SceneTrap st = EntityPool.CreateEntity<SceneTrap>((UInt32)PoolOpCode.SceneTrap);
            st.OnCreate(attr.handle, attr.type);
            return st;
        }

        [LuaInterface.NoToLuaAttribute]
        public static Summon CreateSummon(NetWorkUnit.monster_attr attr)
        {
            Summon summon = EntityPool.CreateEntity<Summon>((UInt32)PoolOpCode.Summon);
            summon.OnCreate(attr.handle, attr.type);
            return summon;
        }

        [LuaInterface.NoToLuaAttribute]
        public static NPC CreateNPC(NetWorkUnit.monster_attr attr)
        {
            GameObject go = new GameObject();
            go.name = attr.name;
            NPC nn = go.AddComponent<NPC>();
            nn.DefaultAnimID = 0;
            nn.OnCreate(attr.handle, attr.type);
            return nn;
        }

        [LuaInterface.NoToLuaAttribute]
        public static MapObject CreateMapObject(NetWorkUnit.monster_attr attr)
        {
            GameObject go = new GameObject();
            go.name = attr.name;
            MapObject mapObject = go.AddComponent<MapObject>();
            mapObject.OnCreate(attr.handle, attr.type);
            return mapObject;
        }

        [LuaInterface.NoToLuaAttribute]
        public static OtherPlayer CreateOtherPlayer(NetWorkUnit.actor_attr attr)
        {
            OtherPlayer op = EntityPool.CreateEntity<OtherPlayer>((UInt32)PoolOpCode.OtherPlayer);
            op.OnCreate(attr.handle, attr.type);
            return op;
        }

        [LuaInterface.NoToLuaAttribute]
        public static PlayerAvatar CreatePlayer(NetWorkUnit.actor_attr attr)
        {
            GameObject go = new GameObject();
            go.name = attr.name;
            PlayerAvatar pp = go.AddComponent<PlayerAvatar>();
            pp.OnCreate(attr.handle, attr.type);
            return pp;
        }

        [LuaInterface.NoToLuaAttribute]
        public static DropObject CreateDropObject(NetWorkUnit.monster_attr attr)
        {
            DropObject dobj = EntityPool.CreateEntity<DropObject>((UInt32)PoolOpCode.DropObject);
            dobj.OnCreate(attr.handle, attr.type);
            return dobj;
        }

        /// <summary>
        /// Applies a server teleport or jump for the entity with handle param_1; unknown handles
        /// are ignored. param_3 and param_4 are target coordinates in hundredths, param_2 selects a
        /// skill action or teleport config, param_5 is the facing, and param_6 is the movement
        /// mode. Modes 0 and 2 count as fly-in, 2 also as teleport, and 3 as portal.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public static void HandleEntityTeleport(long param_1, ushort param_2, int param_3, int param_4, ushort param_5, byte param_6)
        {
            Creature cc = null;
            if (Instance.FindEntity(param_1, out cc))
            {
                // Fixed-point conversion: param_3 = 1234 gives x = 12.34. The y value is the
                // second ground coordinate passed to StopMoveAtXZByServer.
                float x = 1e-2f * param_3;
                float y = 1e-2f * param_4;
                
                // A jump this client already started consumes the flag and swallows the echoed
                // packet, so the move is not replayed.
                if (cc.IsSendJumpActively)
                {
                    cc.IsSendJumpActively = false;
                    return;
                }

                // With skill packets ignored, the entity snaps to the target with no animation,
                // skipping all of the per-mode handling below.
                if (EntityCullManager.IgnoreSkillNetPacket)
                {
                    cc.StopMainCommand();
                    DOTeleportImmediate(cc, param_5, x, y);
                    return;
                }
                // Any ongoing movement is stopped before either the animated or the immediate path
                // runs.
                cc.StopMove(false, true);
                bool isTeleport = (param_6 == 2);
                bool isFlyIn = (param_6 == 0 || isTeleport);
                bool isPortal = (param_6 == 3);

                // A zero param_2 skips both the skill-action and teleport-config lookups and goes
                // straight to the immediate teleport at the end.
                if (param_2 > 0)
                {
                    if (isFlyIn)
                    {
                        // Fly-in modes animate only when the skill action exists and has a
                        // positive targetBehavior; otherwise control falls through to the
                        // immediate teleport below.
                        ConfigData.skillaction skillaction = SkillModel.Instance().GetSkillAction(param_2, true);
                        if (skillaction != null && skillaction.targetBehavior > 0)
                        {
                            if (isTeleport)
                            {
                                // Both branches issue the same CommandTeleport; only an entity
                                // with IsRestats set also gets its main command stopped first.
                                // Dead entities skip the hit-react animation in either branch.
                                if (cc.IsRestats)
                                {
                                    cc.StopMainCommand();
                                    //死亡状态下瞬移中断'死亡状态'
                                    if (!cc.IsDead)
                                        cc.DOHitReactAnimation(false);
                                    cc.CommandTeleport(x, y, param_2, skillaction.targetBehavior, param_5, false);
                                }
                                else
                                {
                                    //死亡状态下瞬移中断'死亡状态'
                                    if (!cc.IsDead)
                                        cc.DOHitReactAnimation(false);
                                    cc.CommandTeleport(x, y, param_2, skillaction.targetBehavior, param_5, false);
                                }
                            }
                            else
                            {
                                cc.StopMainCommand();
                                cc.CommandTeleport(x, y, param_2, skillaction.targetBehavior, param_5, false);
                            }
                            return;
                        }
                    }
                    else
                    {
                        // Modes other than 0 and 2 reach here, and param_2 is looked up as a
                        // teleport config id instead of a skill action.
                        cc.StopMainCommand();
                        //检测是否有变身
                        NetWorkUnit.actor_attr attr = cc.EntityAttr as NetWorkUnit.actor_attr;
                        //检测是否瞬移
                        ConfigData.teleportconfig telConfig = SceneModel.Instance().Teleportconfig.Get((int)param_2, true);
                        // With a config, three outcomes are possible. A transformed actor whose
                        // config has changebehaviorid animates with skill id 0. A behaviorid of 0
                        // snaps at once. Anything else animates with behaviorid, and the last flag
                        // is true only in that case.
                        if (telConfig != null)
                        {
                            // p3466 自己的玩家变身过程中瞬移过静态formMapObject 换形体之后 回退形体只回退到静止动作
                            // 因为在状态中判断是否瞬移，所以逻辑处理陷入死循环
                            if (attr != null && attr.changeModelId != 0 && telConfig.changebehaviorid != 0)
                            {
                                // Returns right after issuing the teleport so the fall-through
                                // snap below does not override it. The comment above notes that
                                // state handling would otherwise loop.
                                cc.CommandTeleport(x, y, 0, telConfig.changebehaviorid, param_5, false);
                                return;
                            }
                            else if (telConfig.behaviorid == 0)
                            {
                                DOTeleportImmediate(cc, param_5, x, y);
                                return;
                            }
                            else
                            {
                                cc.CommandTeleport(x, y, param_2, telConfig.behaviorid, param_5, true);
                                return;
                            }
                        }
                        else
                        {
                            // With no config, a transformed actor snaps immediately and returns,
                            // which skips the portal camera reset. Untransformed actors fall
                            // through to the final snap instead.
                            if (attr != null && attr.changeModelId != 0)
                            {
                                DOTeleportImmediate(cc, param_5, x, y);
                                return;
                            }
                        }
                    }
                }

                // Common fallback for every case that did not return: stop the main command, then
                // place the entity directly.
                cc.StopMainCommand();
                DOTeleportImmediate(cc, param_5, x, y);
                // Only mode 3 re-centres the map camera, and only when a map camera exists.
                if (isPortal)
                {
                    if (GameFrame.hasMapCamera)
                        Cameras.MapCamera.Instance.ResetCameraPositionNow();
                }
            }
        }

        // 立即传送
        [LuaInterface.NoToLuaAttribute]
        public static void DOTeleportImmediate(Creature cc, int dir, float x, float y)
        {
            // If the entity was parked in the out-of-AOI list, OnTeleportFinish removes it
            // instead, and positioning is skipped.
            if (Instance.OnTeleportFinish(cc.Handle))
                return;

            cc.SetAbnormalCondition(eAbnormalConditions.eTeleported, true, true);

            //传送设置朝向
            if (dir >= 0)
                cc.ChangeDir(dir, true);

            // The eTeleported condition is set before and cleared after the direction change and
            // the server-side stop, bracketing both. A negative dir leaves the facing unchanged;
            // HandleEntityTeleport passes a ushort, which is never negative.
            cc.StopMoveAtXZByServer(x, y);
            cc.SetAbnormalCondition(eAbnormalConditions.eTeleported, false, true);
        }

        /// <summary>
        /// Euclidean distance between two entities, or -1 if either handle is unknown. The squared
        /// variant below uses the same sentinel.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public static float GetDistance_Entities(long src, long dst)
        {
            Creature cc1 = null;
            Creature cc2 = null;
            if (Instance.FindEntity(src, out cc1) &&
                Instance.FindEntity(dst , out cc2) )
            {
                return (cc1.transform.position - cc2.transform.position).magnitude;
            }
            return -1.0f;
        }

        [LuaInterface.NoToLuaAttribute]
        public static float GetDistanceSQ_Entities(long src, long dst)
        {
            Creature cc1 = null;
            Creature cc2 = null;
            if (Instance.FindEntity(src, out cc1) &&
                Instance.FindEntity(dst, out cc2))
            {
                return (cc1.transform.position - cc2.transform.position).sqrMagnitude;
            }
            return -1.0f;
        }

        /// <summary>
        /// Reuses the source entity's own mEasyCollider, reshaping it into a circle of the given
        /// range at the entity's position, then appends hits to result. An unknown source leaves
        /// result untouched.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void DetectEntityInCircle(long srchandle, int campTypo, float range, bool ignoreDead, bool ignoreSelf, ref List<ActorEasyCollider2D.CollideInfo> result)
        {
            Creature cc = null;
            if (!FindEntity(srchandle, out cc))
                return;

            var collider = cc.mEasyCollider;
            var ccPos = cc.transform.position;
            collider.SetCircleCollider(ccPos, range);
            collider.DoCollide(ColliderType.eCircle, campTypo, 1, ref result, ignoreDead, ignoreSelf);
        }

        /// <summary>
        /// One list shared by every overload that returns a list. Each call clears and refills it,
        /// so a caller that keeps the returned list sees it change on the next detection call.
        /// </summary>
        private List<ActorEasyCollider2D.CollideInfo> s_sharedCollideInfoResult = new List<ActorEasyCollider2D.CollideInfo>();

        /// <summary>
        /// Convenience overload over the ref version. The returned list is
        /// s_sharedCollideInfoResult itself, so it must be copied if it is needed past the next
        /// call.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public List<ActorEasyCollider2D.CollideInfo> DetectEntityInCircle(long srchandle, int campTypo, float range, bool ignoreDead, bool ignoreSelf)
        {
            s_sharedCollideInfoResult.Clear();
            DetectEntityInCircle(srchandle, campTypo, range, ignoreDead, ignoreSelf, ref s_sharedCollideInfoResult);
            return s_sharedCollideInfoResult;
        }

        #region 碰撞检测
        /// <summary>
        /// 检测矩阵范围内目标
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void DetectEntityInRect(long srchandle, int campTypo, float width, float height, bool ignoreDead, bool ignoreSelf, ref List<ActorEasyCollider2D.CollideInfo> result)
        {
            // Like the circle test, but it shapes the source's collider as a width-by-height
            // rectangle extending forward from the entity, then collides with ColliderType.eRect.
            Creature cc = null;
            if (!FindEntity(srchandle, out cc))
                return;

            var collider = cc.mEasyCollider;
            var ccPos = cc.transform.position;
            collider.SetRectangleForward(ccPos, width, height);
            collider.DoCollide(ColliderType.eRect, campTypo, 1, ref result, ignoreDead, ignoreSelf);
        }

        /// <summary>
        /// 检测扇形内目标
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void DetectEntityInFan(long srchandle, int campTypo, float radius, float angle, bool ignoreDead, bool ignoreSelf, ref List<ActorEasyCollider2D.CollideInfo> result)
        {
            // Shapes the source's collider as a forward-facing fan with the given radius and
            // angle, then collides with ColliderType.eFan; an unknown source returns without
            // touching result.
            Creature cc = null;
            if (!FindEntity(srchandle, out cc))
                return;

            var collider = cc.mEasyCollider;
            var ccPos = cc.transform.position;
            collider.SetFanColliderForward(ccPos, radius, angle);
            collider.DoCollide(ColliderType.eFan, campTypo, 1, ref result, ignoreDead, ignoreSelf);
        }

        /// <summary>
        /// Returns the shared list, so it carries the same copy-before-reuse rule as the circle
        /// overload.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public List<ActorEasyCollider2D.CollideInfo> DetectEntityInRect(long srchandle, int campTypo, float width, float height, bool ignoreDead, bool ignoreSelf)
        {
            s_sharedCollideInfoResult.Clear();
            DetectEntityInRect(srchandle, campTypo, width, height, ignoreDead, ignoreSelf, ref s_sharedCollideInfoResult);
            return s_sharedCollideInfoResult;
        }

        /// <summary>
        /// Also backed by the shared list, so a rect and a fan query issued back to back share one
        /// result object.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public List<ActorEasyCollider2D.CollideInfo> DetectEntityInFan(long srchandle, int campTypo, float radius, float angle, bool ignoreDead, bool ignoreSelf)
        {
            s_sharedCollideInfoResult.Clear();
            DetectEntityInFan(srchandle, campTypo, radius, angle, ignoreDead, ignoreSelf, ref s_sharedCollideInfoResult);
            return s_sharedCollideInfoResult;
        }
        #endregion


        /// <summary>
        /// Maps the server entity type to a factory. Ownership decides between the player's own and
        /// other players' pets or summons, and the local player is identified by
        /// PlayerAvatarModel's PlayerHandle.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public static Creature CreateNonPlayer(NetWorkUnit.monster_attr attr)
        {
            Creature cc = null;
            switch ((ConfigData.eEntityType)attr.type)
            {
                // Henchman NPCs and familiars become a PlayerPet only when owned by the local
                // player; otherwise they become a pooled OtherPet.
                case ConfigData.eEntityType.eHENCHMAN_NPC:
                case ConfigData.eEntityType.eFAMILIAR:
                    if (attr.owner == PlayerAvatarModel.Instance().PlayerHandle)
                        cc = CreatePlayerPet(attr);
                    else
                        cc = CreateOtherPet(attr);
                    break;
                case ConfigData.eEntityType.eDOOR:
                case ConfigData.eEntityType.eBOX:
                case ConfigData.eEntityType.eMAPOBJECT:
                    cc = CreateMapObject(attr);
                    break;
                case ConfigData.eEntityType.eNPC:
                case ConfigData.eEntityType.eREPRESENTATION_NPC:
                    cc = CreateNPC(attr);
                    break;
                case ConfigData.eEntityType.eSCENE_TRAP:
                    cc = CreateSceneTrap(attr);
                    break;
                case ConfigData.eEntityType.eCOLLECTABLE_CREATURE:
                    cc = CreateCollectableCreature(attr);
                    break;
                case ConfigData.eEntityType.eDROP_OBJECT:
                    cc = CreateDropObject(attr);
                    break;
                // Every unlisted type lands here. An owner of 0 is excluded explicitly, so an
                // unowned entity is never made a Summon even if PlayerHandle is 0.
                default:
                    if (attr.owner != 0 && attr.owner == PlayerAvatarModel.Instance().PlayerHandle)
                        cc = CreateSummon(attr);
                    else
                        cc = CreateMonster(attr);
                    break;
            }
            return cc;
        }
        /// <summary>
        /// Required order: attributes first, because the spawn steps and AddEntity read them; then
        /// the spawn steps; and registration last, because AddEntity reads obj.mEntityAttr.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public static void SpawnAndAddCreature(Creature cc, NetWorkUnit.entity_attr attr, int entityoption, int teamID)
        {
            cc.InitWithAttr(attr);
            SpawnCreature(cc, entityoption, teamID);
            Instance.AddEntity(cc.Handle, cc);
        }

        /// <summary>
        /// Only doors are matched. A door within squared distance 2 (about 1.41 units) of a scene
        /// teleport's configured position claims the first such config. For example, a door at (10,
        /// 10) matches a config at (11, 10), since the squared distance is 1.
        /// </summary>
        public void AddToTeleports(Creature cc)
        {
            if (cc == null) return;
            if (cc.EntityAttr == null) return;
            if (cc.EntityAttr.type != (int)ConfigData.eEntityType.eDOOR) return;

            // Scenes without teleport configs return here, so bInitTeleports stays false and
            // IsStandInTeleport keeps rebuilding on each call.
            List<ConfigData.teleportconfig> teleports = SceneMap.MapManager.Instance.GetTeleportsInCurrentScene();
            if (teleports.Count <= 0) return;
            Vector2 pos = cc.GetPosition2D();
            for (int i=0;i< teleports.Count;i++)
            {
                // Set on the first loop pass, whether or not this door matches, which marks the
                // scene as having teleports.
                bInitTeleports = true;
                Vector2 posConfig = new Vector2(teleports[i].posx, teleports[i].posy);
                // Uses the same threshold as RemoveTeleports, so the door that added a config
                // removes the same one.
                if((posConfig- pos).sqrMagnitude <= 2)
                {
                    currentSceneTeleports.Add(teleports[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Mirror of AddToTeleports. List.Remove drops only the first equal entry and does nothing
        /// if the config was never added.
        /// </summary>
        public void RemoveTeleports(Creature cc)
        {
            if (cc == null) return;
            if (cc.EntityAttr == null) return;
            if (cc.EntityAttr.type != (int)ConfigData.eEntityType.eDOOR) return;

            List<ConfigData.teleportconfig> teleports = SceneMap.MapManager.Instance.GetTeleportsInCurrentScene();
            if (teleports.Count <= 0) return;

            Vector2 pos = cc.GetPosition2D();
            for (int i = 0; i < teleports.Count; i++)
            {
                Vector2 posConfig = new Vector2(teleports[i].posx, teleports[i].posy);
                if ((posConfig - pos).sqrMagnitude <= 2)
                {
                    currentSceneTeleports.Remove(teleports[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Full rebuild from every live entity; non-door entities are skipped inside
        /// AddToTeleports.
        /// </summary>
        public void InitTelports()
        {
            currentSceneTeleports.Clear();
            foreach (var kv in m_Entities)
            {
                Creature cc = kv.Value;
                AddToTeleports(cc);
            }
        }

        /// <summary>
        /// 当前角色是否处于传送门位置
        /// </summary>
        public void IsStandInTeleport(int x, int z,int distance, out ConfigData.teleportconfig config)
        {
            // The lazy rebuild runs only while no scene teleport has been seen. After that, the
            // list relies on AddEntity and RemoveEntity to stay current.
            if (!bInitTeleports)
                InitTelports();

            config = null;
           
            Vector2 posRole = new Vector2(x, z);
            for (int i=0;i< currentSceneTeleports.Count;i++)
            {
                Vector2 portalPos = new Vector2(currentSceneTeleports[i].posx, currentSceneTeleports[i].posy);
                float sqr = ( portalPos- posRole).sqrMagnitude;
                // Both limits are compared against the squared distance, so distance and
                // clientRange act as squared thresholds. For example, a role at (3, 4) from a
                // portal at (0, 0) has sqr 25, which passes with distance 30 and clientRange 26.
                // The first passing config in list order is returned.
                if (sqr < distance && sqr< currentSceneTeleports[i].clientRange)
                {
                    config = currentSceneTeleports[i];
                    break;
                }
            }
        }      

        /// <summary>
        /// Returns the first entity, in dictionary enumeration order, whose attribute id matches
        /// and whose type is in the set; ent is null on a miss.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool FindEntityTypeID(uint id, HashSet<ConfigData.eEntityType> types, out Creature ent)
        {
            // Reads the entity table through Instance rather than this, so it always searches the
            // singleton's entities.
            var tables = Instance.Entities;
            foreach (var kv in tables)
            {
                Creature cc = kv.Value;
                if (cc.EntityAttr.id == id && types.Contains(cc.EntityType))
                {
                    ent = cc;
                    return true;
                }
            }
            ent = null;
            return false;
        }

        /// <summary>
        /// Reads the cached attribute record rather than the creature, so it works for any handle
        /// still in mEntityAttrs; -1 means unknown.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public int GetHumanMonsterVocationID(long handle)
        {
            NetWorkUnit.entity_attr a;
            if (mEntityAttrs.TryGetValue(handle, out a))
            {
                return a.human_monster_vocation;
            }
            return -1;
        }

        /// <summary>
        /// Casts the record to actor_attr and returns its job, or -1 for an unknown handle.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public int GetOtherPlayerVocationID(long otherPlayerHandle)
        {
            NetWorkUnit.entity_attr attr;
            if (mEntityAttrs.TryGetValue(otherPlayerHandle, out attr))
            {
                NetWorkUnit.actor_attr a = (NetWorkUnit.actor_attr)attr;
                return a.job;
            }
            return -1;
        }

        [LuaInterface.NoToLuaAttribute]
        public void OnDrawGizmos()
        {
            EntityUtils.OnDrawGizmos();
        }

        [LuaInterface.NoToLuaAttribute]
        public List<Creature> GetEntitiesByID(uint id, ConfigData.eEntityType type)
        {
            List<Creature> entities = new List<Creature>();
            var tables = Instance.Entities;
            foreach (var kv in tables)
            {
                Creature cc = kv.Value;
                if (cc.EntityAttr.id == id && cc.EntityType == type)
                {
                    entities.Add(cc);
                }
            }
            return entities;
        }

        /// <summary>
        /// Startup order: default skill habits, then the model config, then the client entity
        /// manager with the radius and interval. The pool root is set to entityRoot before Preload,
        /// so preloaded objects are parented under the cull manager.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void StartupApplication()
        {
            SceneObject.InitDefaultSkillUseUseHabit();
            LoadModelConfig();
           
            // Adds a new ClientEntityManager component on each call, so this should run once per
            // manager.
            mClientEntityMgr = this.gameObject.AddComponent<ClientEntityManager>();
            mClientEntityMgr.Init(mEntityChechRadiu, mEntityChechDeltaTime);
            // Must come after Awake has created m_entityRoot; otherwise the pool root would be
            // null.
            EntityPool.GetInstance().TRPoolTransform = this.entityRoot;
            EntityPool.GetInstance().Preload();
        }

        [LuaInterface.NoToLuaAttribute]
        public void EnterGameState()
        {
        }

        /// <summary>
        /// Clears pending visibility work and runs the scene-leave cleanup before killing entities,
        /// so out-of-AOI players go through RemoveEntity while the tables are still filled.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void LeaveGameState()
        {
            initVisibleQueue.Clear();
            LeaveSceneMap(true);
            KillAllEntities();
        }

        /// <summary>
        /// Same teardown as leaving a mode: pending visibility work is dropped and every entity is
        /// killed immediately.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void QuitApplication()
        {
            initVisibleQueue.Clear();
            KillAllEntities();
        }

        [LuaInterface.NoToLuaAttribute]
        public void EnterMode(IGameMode OldMode)
        {
        }

        /// <summary>
        /// Mode changes discard every entity; the new mode must spawn its own.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void LeaveMode(IGameMode NewMode)
        {
            initVisibleQueue.Clear();
            KillAllEntities();
        }

        [LuaInterface.NoToLuaAttribute]
        public bool IsDataReady()
        {
            return true;
        }

        /// <summary>
        /// On entering a scene map, every live entity re-detects the ground, because
        /// DontDestroyOnLoad kept them across the load.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void EnterSceneMap(bool isLoadFromNewMap)
        {
            DetectGround();
        }

        /// <summary>
        /// Order: clear scene history, retry the deferred out-of-AOI removals, drop the pool's
        /// delayed destroys, then clean up the scheduler.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void LeaveSceneMap(bool isLoadFromNewMap)
        {
            SharedSingletonBehaviour<SceneHistory>.Instance.CleanupHistory();
            ClearOutterAOIEntities();
            EntityPool.RemoveAllDelayDestroy();
            CleanupScheduler();
        }

        [LuaInterface.NoToLuaAttribute]
        public void OnSceneLoadStart()
        {
        }

        [LuaInterface.NoToLuaAttribute]
        public void OnSceneLoadFinish()
        {
        }

        /// <summary>
        /// A duplicate handle first goes through RemoveEntity, so the old creature's teleport,
        /// history, buff and remove-event teardown runs before the new one is stored.
        /// </summary>
        public override void AddEntity(long handle, Creature obj)
        {
            // If RemoveEntity declines, for example for a teleporting player, the handle stays in
            // the table and the Add below throws.
            if (m_Entities.ContainsKey(handle))
            {
                RemoveEntity(handle);
            }
            m_Entities.Add(handle, obj);
            AddToTeleports(obj);
            SharedSingletonBehaviour<SceneHistory>.Instance.OnEntityCreated(obj);
            SharedSingletonBehaviour<EntityBuffManager>.Instance.OnInitBuff(obj);

            NetWorkUnit.entity_attr attr = obj.mEntityAttr;

            // A record already present, such as one added earlier through AddAttr, is kept and not
            // replaced by this creature's record.
            if(!mEntityAttrs.ContainsKey(obj.mEntityAttr.handle))
                mEntityAttrs.Add(attr.handle, attr);
            // worldPositionStays is false, so the creature's local transform values carry over
            // unchanged under the entity root.
            obj.transform.SetParent(m_entityRoot, false);
            obj.entityWorld = this;
        }

        /// <summary>
        /// The delay is passed to KillSelf; the creature leaves the tables at once even if its
        /// object lingers until then.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public override void RemoveEntity(long handle, float delay = 0.0f)
        {
            Creature cc = null;
            if(m_Entities.TryGetValue(handle, out cc))
            {
                // A teleporting human player is not removed here; CanEntityRemove has just queued
                // it in m_OutterAOIEntities, and the attribute record is kept too.
                if (!CanEntityRemove(cc))
                    return;

                RemoveTeleports(cc);
                SharedSingletonBehaviour<SceneHistory>.Instance.RecordEntity(cc);
                cc.IsSelectable = false;
                cc.OnRemoveEvent();
                // Selection is switched off and OnRemoveEvent runs before KillSelf, so target
                // searches ignore the creature while it is dying.
                cc.KillSelf(delay);
                m_Entities.Remove(handle);
                SharedSingletonBehaviour<EntityBuffManager>.Instance.OnFiniBuff(cc);
                mOnEntityRemoveEvent.Invoke(handle);
            }
            // Runs even when no creature had the handle, so attribute records stored without an
            // entity are dropped as well.
            mEntityAttrs.Remove(handle);
        }

        [LuaInterface.NoToLuaAttribute]
        public override void HandleFlyHit(long srcHandle, Creature cc, UInt32 SkillID)
        {
            GameState.SkillControl.Req_FlyHit(srcHandle, cc, SkillID);
        }

        [LuaInterface.NoToLuaAttribute]
        public void RefreshHUDDisplay(int entityType)
        {
            foreach (var kv in m_Entities)
            {
                Creature cc = kv.Value;
                if ((int)cc.EntityType == entityType)
                {
                    cc.RefreshHUDDisplay(true);
                }
            }
        }

        /// <summary>
        /// Returns the inner dictionary only when both the owner handle and the key exist; cc is
        /// set only in that case and is null otherwise.
        /// </summary>
        Dictionary<int, ClientCreature> GetFollower(long handle, int key, out ClientCreature cc)
        {
            Dictionary<int, ClientCreature> followers;
            if (m_entityFollowers.TryGetValue(handle, out followers) && followers.TryGetValue(key, out cc))
            {
                return followers;
            }
            cc = null;
            return null;
        }

        /// <summary>
        /// An existing follower under the same key is reused: only its model changes, and the
        /// speed, radius and follow flag are ignored. A new one is created only for a fresh key.
        /// </summary>
        public void CreateFollower(CreatureBase creature, int key, int modelID, float speed, float radiu, bool follow)
        {
            Dictionary<int, ClientCreature> followers;
            if(!m_entityFollowers.TryGetValue(creature.Handle, out followers))
            {
                followers = new Dictionary<int, ClientCreature>();
                m_entityFollowers.Add(creature.Handle, followers);
            }

            ClientCreature cc;
            if (followers.TryGetValue(key, out cc))
            {
                cc.ChangeModel(modelID);
                return;
            }

            cc = ClientCreature.Create(modelID, creature, speed, radiu, follow);
            followers.Add(key, cc);
        }


        /// <summary>
        /// A missing owner or key is ignored. Otherwise the follower destroys itself, and its key
        /// is freed for reuse by CreateFollower.
        /// </summary>
        public void DestroyFollower(long handle, int key)
        {
            ClientCreature cc;
            Dictionary<int, ClientCreature> followers = GetFollower(handle, key, out cc);
            if (followers != null)
            {
                cc.DestroySelf();
                followers.Remove(key);
            }
        }

        public void SetFollowerSpeed(long handle, int key, float speed)
        {
            ClientCreature cc;
            Dictionary<int, ClientCreature> followers = GetFollower(handle, key, out cc);
            if (followers != null)
            {
                cc.SetSpeed(speed);
            }
        }

        /// <summary>
        /// Destroys every follower of the owner, then drops the inner dictionary. Removal happens
        /// after enumeration, so the dictionary is not changed while it is iterated.
        /// </summary>
        public void DestroyAllFollower(long handle)
        {
            Dictionary<int, ClientCreature> followers;
            if( m_entityFollowers.TryGetValue(handle, out followers))
            {
                foreach(var kv in followers)
                {
                    ClientCreature cc = kv.Value;
                    cc.DestroySelf();
                }
                m_entityFollowers.Remove(handle);
            }
        }

        public void EnableFollow(long handle, int key, bool follow)
        {
            ClientCreature cc;
            Dictionary<int, ClientCreature> followers = GetFollower(handle, key, out cc);
            if (followers != null)
            {
                cc.EnableFollow(follow);
            }
        }

        public void EnableAllFollow(long handle, bool follow)
        {
            Dictionary<int, ClientCreature> followers;
            if( m_entityFollowers.TryGetValue(handle, out followers))
            {
                foreach(var kv in followers)
                {
                    ClientCreature cc = kv.Value;
                    cc.EnableFollow(follow);
                }
            }
        }

        /// <summary>
        /// A mountID of 0 means dismount; any other value mounts that id on the follower.
        /// </summary>
        public void FollowerMount(long handle, int key, int mountID)
        {
            ClientCreature cc;
            Dictionary<int, ClientCreature> followers = GetFollower(handle, key, out cc);
            if (followers != null)
            {
                if (mountID == 0)
                    cc.UnMount();
                else 
                    cc.Mount(mountID);
            }
        }

        /// <summary>
        /// Queued visibility runs after every Update, so creatures spawned earlier in the frame can
        /// be dequeued in the same frame.
        /// </summary>
        void LateUpdate()
        {
            InitVisibleUpdate();
        }

        public void SetIsQueueInitVisible(bool isQueue)
        {
            this.isQueueInitVisible = isQueue;
        }

        public void SetInitVisibleInterval(float interval)
        {
            this.initVisibleInterval = interval;
        }

        /// <summary>
        /// Appends rather than replaces; passing null makes AddRange throw.
        /// </summary>
        public void SetQueueVisibleFilterTypes(int[] types)
        {
            this.queueVisibleFilterTypes.AddRange(types);
        }

        /// <summary>
        /// Initialises at most one creature per interval. For example, with initVisibleInterval 0.1
        /// and 60 fps, the timer needs 6 frames of about 0.0167 s to reach 0.1, so 3 queued
        /// creatures take about 0.3 s in total.
        /// </summary>
        protected void InitVisibleUpdate()
        {
            if(initVisibleQueue.Count > 0)
            {
                minitVisibleInterval += Time.deltaTime;

                if (minitVisibleInterval >= initVisibleInterval)
                {
                    minitVisibleInterval = 0.0f;

                    // Null entries, including destroyed Unity objects that compare equal to null,
                    // are discarded in the same tick, so they do not cost an interval.
                    while (initVisibleQueue.Count > 0)
                    {
                        Creature cc = initVisibleQueue.Dequeue();
                        if (cc != null)
                        {
                            cc.InitVisible();
                            // Returns after one successful InitVisible, which throttles the queue
                            // to one creature per interval.
                            return;
                        }
                    }
                }
            }
        }

        protected void AddCreatureToInitVisibleQueue(Creature creature)
        {
            if(creature != null)
            {
                initVisibleQueue.Enqueue(creature);
            }
        }

        /// <summary>
        /// Queueing happens only when the feature is on and the creature's type number is in
        /// queueVisibleFilterTypes.
        /// </summary>
        protected bool FilterWantQueueVisible(Creature creature)
        {
            if (isQueueInitVisible == false) return false;

            if (creature == null) return false;

            for (int i = 0; i < queueVisibleFilterTypes.Count; ++i)
            {
                if ((int)creature.EntityType == queueVisibleFilterTypes[i])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Handles of human players whose removal was refused while a teleport was in progress.
        /// OnTeleportFinish, ClearOutterAOIEntities and CanEntityCreate drain it; KillAllEntities
        /// and ClearEntities empty it.
        /// </summary>
        private List<long>  m_OutterAOIEntities = new List<long>(); // AOI之外的实体

        /// <summary>
        /// Bypasses RemoveEntity: no CanEntityRemove check, teleport list update, history record,
        /// buff fini or remove event runs. Each creature is killed with no delay.
        /// </summary>
        public void KillAllEntities()
        {
            m_OutterAOIEntities.Clear();
            foreach (var kv in m_Entities)
            {
                Creature cc = kv.Value;
                if (cc != null)
                {
                    cc.KillSelfImmediate();
                }
            }
            // The table is cleared after enumeration ends, because changing a Dictionary during
            // foreach throws.
            m_Entities.Clear();
            mEntityAttrs.Clear();
            mClientEntityMgr.mEntities.Clear();
            PlayerAvatarControl.Reset();
        }

        public void KillClientEntity()
        {
            mClientEntityMgr.RemoveAllEntity();
        }

        public void DetectGround()
        {
            foreach (var kv in m_Entities)
            {
                if (kv.Value != null)
                    kv.Value.DetectGround();
            }
        }

        public void FadeoutOthers(long exceptme)
        {
            foreach (var kv in m_Entities)
            {
                if (kv.Key != exceptme)
                    kv.Value.Fadeout();
            }
        }
        public void FadeinOthers(long exceptme)
        {
            foreach (var kv in m_Entities)
            {
                if (kv.Key != exceptme)
                    kv.Value.Fadein();
            }
        }
        public void ResetShadow()
        {
            foreach (var kv in m_Entities)
            {
                kv.Value.ReSetupVisible();
            }
        }



        /// <summary>
        /// Runs only spawn step 0 (components) from the script options, which is the part usable
        /// before attributes are known.
        /// </summary>
        public static void SpawnPreloadCreature(Creature cc, int entityoption)
        {
            ConfigData.entityscriptoptions scriptoptions = CommonConfigModel.GetEntityscriptoptions(entityoption);
            if (scriptoptions.spawnSteps[0])
                cc.InitComponents(scriptoptions.behaviorCount, scriptoptions.collider2D, scriptoptions.collider3D);
        }

        /// <summary>
        /// Runs the init steps flagged in the options, in a fixed order: 0 components, 1
        /// properties, 3 AI and camp, then culling, 2 shadow and visibility, and 5 finish. Index 4
        /// is not read here.
        /// </summary>
        public static void SpawnCreature(Creature cc, int entityoption, int teamID = -1) //entityoption 与 配置 entityscriptoptions.Instance表中 key 对应
        {
            // The options are stored on the creature so later code can read the same entry;
            // SetEntityScriptOptions can replace it afterwards.
            ConfigData.entityscriptoptions scriptoptions = CommonConfigModel.GetEntityscriptoptions(entityoption);
            cc.entityScriptOptions = scriptoptions;
            if (scriptoptions.spawnSteps[0])
                cc.InitComponents(scriptoptions.behaviorCount, scriptoptions.collider2D, scriptoptions.collider3D);
            if (scriptoptions.spawnSteps[1])
                cc.InitProperty();
            // Step 3 runs before culling and visibility, so AI and camp data exist when those
            // stages run.
            if (scriptoptions.spawnSteps[3])
            {
                cc.InitAIProperty();
                cc.InitCampOfType();
            }
            // Culling is applied unconditionally and before any visibility setup, whatever the
            // spawn steps say.
            SharedSingletonBehaviour<EntityCullManager>.Instance.ApplyCull(cc);
            // When queueing is chosen, ReSetupVisible runs now and InitVisible waits for
            // InitVisibleUpdate; otherwise InitVisible runs immediately.
            if (scriptoptions.spawnSteps[2])
            {
                cc.InitShadow(scriptoptions.shadowType);
                if (Instance.FilterWantQueueVisible(cc))
                {
                    cc.ReSetupVisible();
                    Instance.AddCreatureToInitVisibleQueue(cc);
                }
                else
                    cc.InitVisible();
            }
            if (scriptoptions.spawnSteps[5])
                cc.InitFinish();

            // -1 keeps the creature's own TeamID; any value of 0 or more overrides it; values
            // below -1 skip AITeam registration entirely.
            if (teamID == -1)
            {
                AITeam.Register(cc.TeamID, cc);
            }
            else if (teamID >= 0)
            {
                cc.TeamID = teamID;
                AITeam.Register(cc.TeamID, cc);
            }
        }

        /// <summary>
        /// Linear scan that stops at the first creature of the given type number.
        /// </summary>
        public static bool HasEntityOFType(int type)
        {
            var tables = Instance.m_Entities;
            foreach (var kv in tables)
            {
                if ((int)kv.Value.EntityType == type)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first match in enumeration order; handle is 0 when nothing matches.
        /// </summary>
        public static bool FindEntityOFTypeAndID(int type, int id, out long handle)
        {
            var tables = Instance.m_Entities;
            foreach (var kv in tables)
            {
                Creature cc = kv.Value;
                if ((int)cc.EntityType == type && cc.mEntityAttr.id == id)
                {
                    handle = cc.Handle;
                    return true;
                }
            }
            handle = 0L;
            return false;
        }

        /// <summary>
        /// Reads go through the live creature's EntityAttr, not mEntityAttrs; an unknown handle
        /// yields 0, and the string variant yields null.
        /// </summary>
        public static int GetAttrInt(long handle, int key)
        {
            Creature cc = null;
            if (Instance.m_Entities.TryGetValue(handle, out cc))
            {
                return cc.EntityAttr.GetInt(key);
            }
            return 0;
        }

        public static uint GetAttrUInt(long handle, int key)
        {
            Creature cc = null;
            if (Instance.m_Entities.TryGetValue(handle, out cc))
                return cc.EntityAttr.GetUInt(key);
            return 0;
        }

        public static float GetAttrFloat(long handle, int key)
        {
            Creature cc = null;
            if (Instance.m_Entities.TryGetValue(handle, out cc))
                return cc.EntityAttr.GetFloat(key);
            return 0.0f;
        }

        public static string GetAttrString(long handle, int key)
        {
            Creature cc = null;
            if (Instance.m_Entities.TryGetValue(handle, out cc))
                return cc.EntityAttr.GetString(key);
            return null;
        }

        /// <summary>
        /// Writes go to the live creature's attributes with false as the third argument; an unknown
        /// handle is ignored silently.
        /// </summary>
        public static void SetAttrInt(long handle, int key, int val)
        {
            Creature cc = null;
            if (Instance.m_Entities.TryGetValue(handle, out cc))
                cc.EntityAttr.SetInt(key, val, false);
        }

        public static void SetAttrUInt(long handle, int key, uint val)
        {
            Creature cc = null;
            if (Instance.m_Entities.TryGetValue(handle, out cc))
                cc.EntityAttr.SetUInt(key, val, false);
        }

        public static void SetAttrFloat(long handle, int key, float val)
        {
            Creature cc = null;
            if (Instance.m_Entities.TryGetValue(handle, out cc))
                cc.EntityAttr.SetFloat(key, val, false);
        }

        public static void SetAttrString(long handle, int key, string val)
        {
            Creature cc = null;
            if (Instance.m_Entities.TryGetValue(handle, out cc))
                cc.EntityAttr.SetString(key, val, false);
        }

        /// <summary>
        /// Replaces only the stored options; no spawn step is rerun.
        /// </summary>
        public static void SetEntityScriptOptions(long handle, int type)
        {
            Creature cc = null;
            if (Instance.m_Entities.TryGetValue(handle, out cc))
                cc.entityScriptOptions = CommonConfigModel.GetEntityscriptoptions(type);
        }

        /// <summary>
        /// Removal is blocked only for a human-player entity while either the local player or that
        /// entity is teleporting, and blocking has a side effect: the handle is queued in
        /// m_OutterAOIEntities. Without a local player, everything is removable.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool CanEntityRemove(Creature ent)
        {
            if (!PlayerAvatarControl.HasPlayer)
                return true;

            if (ent.EntityType != ConfigData.eEntityType.eHUMANPLAYER)
                return true;

            // A handle can be added more than once if removal is attempted repeatedly during one
            // teleport.
            if (PlayerAvatarControl.PlayerAvatar.IsTeleporting || ent.IsTeleporting)
            {
                m_OutterAOIEntities.Add(ent.Handle);
                return false;
            }
            return true;
        }

        /// <summary>
        /// For a human player that was parked out of AOI, the existing creature is refreshed
        /// instead of creating a new one. The attribute record is overwritten, InitWithAttr reruns,
        /// and false tells the caller to skip creation.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool CanEntityCreate(NetWorkUnit.entity_attr attr)
        {
            if (attr.type != (int)ConfigData.eEntityType.eHUMANPLAYER)
                return true;

            // Handles not parked, and every non-player type, are always allowed to be created.
            if (!m_OutterAOIEntities.Contains(attr.handle))
                return true;

            // 之前生成过, UPDATE属性
            m_OutterAOIEntities.Remove(attr.handle);

            // If the parked creature is no longer in the table, creation is allowed, and the
            // caller builds a fresh one.
            Creature cc = null;
            if (m_Entities.TryGetValue(attr.handle, out cc))
            {
                mEntityAttrs[attr.handle] = attr;
                cc.InitWithAttr(attr);
                return false;
            }
            else
            {
                if (!mEntityAttrs.ContainsKey(attr.handle))
                    mEntityAttrs.Remove(attr.handle);
            }
            return true;
        }

        /// <summary>
        /// Called from DOTeleportImmediate: a parked handle is removed now and true is returned, so
        /// the teleport positioning is skipped for that entity.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool OnTeleportFinish(long handle)
        {
            if (m_OutterAOIEntities.Remove(handle))
            {
                RemoveEntity(handle);
                return true;
            }
            return false;
        }

        [LuaInterface.NoToLuaAttribute]
        public void OnPlayerTeleportFinish()
        {
            ClearOutterAOIEntities();
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift unvisited entries. Only handles whose
        /// creature exists and has stopped teleporting are removed; the rest stay queued.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void ClearOutterAOIEntities()
        {
            for (int i = m_OutterAOIEntities.Count - 1; i >= 0; --i)
            {
                long handle = m_OutterAOIEntities[i];
                Creature cc = null;

                // Handles whose creature is already gone, or is still teleporting, are kept in the
                // list for a later pass.
                if (m_Entities.TryGetValue(handle, out cc) && !cc.IsTeleporting)
                {
                    RemoveEntity(handle);
                    m_OutterAOIEntities.RemoveAt(i);
                    continue;
                }
            }
        }

        /// <summary>
        /// Only empties the two tables, without killing creatures or touching attributes, teleports
        /// or the client manager.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public override void ClearEntities()
        {
            m_OutterAOIEntities.Clear();
            m_Entities.Clear();
        }

        /// <summary>
        /// Parameter is the removed entity's handle, as passed by RemoveEntity.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public class OnEntityRemove : UnityEvent<long> { }

    }
}
