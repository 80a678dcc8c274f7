/*
 * Handles drop objects on the client: pickup, removal and timeout replies from the server,
 * staggered monster-drop animations, and drops created only on the client. Awake sets the static
 * Instance, and the static entry points reach per-scene state through it, so Awake must run before
 * any of them is called. Update ticks two paths each frame. The first releases monster drop groups
 * one drop at a time. The second drains the client drop event queue, spawning at most one event
 * every 0.1 s near the player. Locally spawned drops go into a separate queue, which a coroutine
 * flies to the player and destroys once per second.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using LuaInterface;
using UnityEngine;
using DG.Tweening;
using AdvancedInspector;

using Protocols;
using NetWorkUnit;
using GameState;
using GameLogic;
using UnityCommon;

using Debugger = UnityEngine.Debug;

namespace Framework
{ 
    /// <summary>
    /// Registered with GameModeManager in Awake. Most static methods dereference Instance directly,
    /// so they depend on this component existing in the scene.
    /// </summary>
    public class DropObjectInterface : MonoBehaviour, IGameStateListener
    {
        /// <summary>
        /// Result is the server's pickup result byte, where zero is success. Handler is the drop
        /// entity handle.
        /// </summary>
        public delegate void OnRecvDropObjectPickup(byte result, long handler);

        /// <summary>
        /// Assigned in Awake to the last instance that woke.
        /// </summary>
        [HideInInspector]
        [NoToLuaAttribute]
        public static DropObjectInterface Instance;

        [HideInInspector]
        [NoToLuaAttribute]
        public OnRecvDropObjectPickup OnRecvDropObjectPickupSuccessHandler;

        [HideInInspector]
        [NoToLuaAttribute]
        public OnRecvDropObjectPickup OnRecvDropObjectPickupErrorHandler;

        /// <summary>
        /// Accumulates deltaTime in ClientDropUpdate. It resets to zero after each dequeued event,
        /// which limits the queue to one event per 0.1 s.
        /// </summary>
        [NoToLuaAttribute]
        public float QueueTimePass = 0.0f;        

        // 用到过的类型
        #region MonsterEntityTypes
        [NoToLuaAttribute]
        public static HashSet<ConfigData.eEntityType> MonsterEntityTypes = new HashSet<ConfigData.eEntityType>();
        #endregion

        #region FakeDropObject
        /// <summary>
        /// True while PackupFakeDropObject runs. AddFakeDropObject checks it so only one coroutine
        /// drains the queue at a time, and the coroutine and LeaveSceneMap clear it.
        /// </summary>
        private bool m_FakeDropObjectCoroutineActive = false;
        private Coroutine m_FakeDropObjectCoroutine = null;

        /// <summary>
        /// Locally spawned drops waiting to be flown to the player, in the order Spawn_DropObject
        /// created them.
        /// </summary>
        [AdvancedInspector.InspectAttribute]
        [NoToLuaAttribute]
        public Queue<DropObject> m_FakeDropObject = new Queue<DropObject>();
        #endregion

        #region static variable
        [HideInInspector]
        public static bool NotifyLuaWhenDropObjectCreated = false;

        /// <summary>
        /// Refers to the same list as mEffectMovement after StartupApplication. It is passed to
        /// DropObject.Project for both server-confirmed pickups and local drops.
        /// </summary>
        [HideInInspector]
        public static List<int> EffectMovement;

        /// <summary>
        /// Result byte of the most recent pickup reply, stored even when it is an error.
        /// </summary>
        [HideInInspector]
        public static int LastPickupResult;

        // 怪物掉落连续掉落时间间隔
        [HideInInspector]
        public static float MonsterDropGroupDelay = 0.1f;
        #endregion        

        #region effectMovement
        /// <summary>
        /// The ten defaults are added only when this list is empty, so values set in the inspector
        /// are kept.
        /// </summary>
        [NoToLuaAttribute]
        public List<int> mEffectMovement = new List<int>();
        #endregion

        #region MonsterDropGroup
        /// <summary>
        /// Drops belonging to one monster, released one at a time from the monster's position to
        /// points on circles around it.
        /// </summary>
        [NoToLuaAttribute]
        public class MonsterDropGroup
        {
            /// <summary>
            /// Monster handle. AddDropObjectGroup uses it to merge later drops into an existing
            /// group.
            /// </summary>
            public long handle = 0;
            public Vector3 position;
            /// <summary>
            /// Unscaled time before which Update does nothing. It is set to the creation time plus
            /// the requested delay.
            /// </summary>
            public float duetime = 0;
            /// <summary>
            /// Sums scaled deltaTime and is compared with MonsterDropGroupDelay, so the delay
            /// between drops follows time scale while the start delay does not.
            /// </summary>
            public float timepassed = 0;
            public List<long> drops = new List<long>();
            public int dropIndex = 0;
            /// <summary>
            /// A value of -1 means target positions are not yet computed. On the first release it
            /// becomes the number of drops queued at that moment.
            /// </summary>
            public int dropCount = -1;
            public float dropRadius = 1.5f;
            /// <summary>
            /// Target positions from GetMutilCirclePositionList, one per counted drop.
            /// </summary>
            Vector3[] temPosList;

            // 返回true表示这一组结束
            public bool Update()
            {
                if (Time.unscaledTime < duetime)
                {
                    return false;
                }
                // This check follows the start-time check, so a group never ends before its
                // duetime.
                if (drops.Count == 0)
                    return true;

                timepassed += Time.deltaTime;
                if (timepassed < MonsterDropGroupDelay)
                    return false;

                timepassed = 0;
                // Positions are computed lazily, so every drop added before the first release is
                // included in the circle layout.
                if (dropCount < 0)
                {
                    dropCount = drops.Count;
                    dropIndex = 0;
                    temPosList = ConfigData.EntityDefines.GetMutilCirclePositionList(dropRadius, dropCount);
                }

                // Drops are taken from the front, in the order they were added.
                long d = drops[0];
                drops.RemoveAt(0);
                Creature e = null;
                // A handle that no longer resolves is still removed from the list, but it uses no
                // position index.
                if (EntityManager.Instance.FindEntity(d, out e))
                {
                    // Hard cast, so every handle queued here must belong to a DropObject.
                    DropObject dropEntity = (DropObject)e;
                    // The drop is shown only at the moment its animation starts.
                    dropEntity.DOInitVisible(true);
                    if (dropIndex > dropCount)
                        dropIndex = 0;
                    // Animates from the group's monster position to this drop's circle position.
                    dropEntity.DOMonsterDrop(position, temPosList[dropIndex]);
                    dropIndex += 1;
                }
                return false;
            }
        }
        #endregion

        #region MonsterDropGroup
        /// <summary>
        /// Static list of active groups, ticked by MonsterGroupUpdate and filled by
        /// AddDropObjectGroup.
        /// </summary>
        [NoToLuaAttribute]
        public static List<MonsterDropGroup> mMonsterDropGroup = new List<MonsterDropGroup>();
        
        /// <summary>
        /// Stored as an int so SetMonsterDropAnimation can set it from outside.
        /// MonsterDropGroupEaseEnum exposes it as an Ease.
        /// </summary>
        [HideInInspector]
        [NoToLuaAttribute]
        public int MonsterDropGroupEase = (int)Ease.OutQuad;

        [HideInInspector]
        [NoToLuaAttribute]
        public float MonsterDropGroupMoveSpeed = 5;
        #endregion

        #region ClientSideDropObject

        /// <summary>
        /// Filled by Spawn_ClientDropObject and RandomRangeClientDrop, and drained by
        /// ClientDropUpdate.
        /// </summary>
        [HideInInspector]
        [NoToLuaAttribute]
        public Queue<ClientDropEvent> QueueClientDropEvent = new Queue<ClientDropEvent>();

        /// <summary>
        /// Pending client-side drop: scene, world x and z, type, amount and item id.
        /// </summary>
        [NoToLuaAttribute]
        public class ClientDropEvent
        {
            public ClientDropEvent(int _sceneId, float _x, float _z, int _type, int _count, int _itemId)
            {
                this.sceneId = _sceneId;
                this.x = _x;
                this.z = _z;
                this.type = _type;
                this.count = _count;
                this.itemId = _itemId;
            }
            public int sceneId;
            public float x;
            public float z;
            public int type;
            public int count;
            public int itemId;

        }

        /// <summary>
        /// Maximum 2D distance in world units between the player and an event point for that event
        /// to spawn.
        /// </summary>
        const float MAX_COLLECT_RANGE = 20f;
        #endregion


        /// <summary>
        /// Binds the four server message handlers by their (major, minor) ids, then publishes the
        /// movement list.
        /// </summary>
        [NoToLuaAttribute]
        public void StartupApplication()
        {
            NetworkManager.Instance.Register(15, 1, Recv_PickupDropObject);
            NetworkManager.Instance.Register(15, 3, Recv_RemoveDropObject);
            NetworkManager.Instance.Register(15, 4, Recv_UpdateDropTimeOut);
            NetworkManager.Instance.Register(26, 7, Recv_ClientDropObject);
            if (mEffectMovement.Count == 0)
            {

                mEffectMovement.Add(5);
                mEffectMovement.Add(Math.Abs(800));
                mEffectMovement.Add(6);
                mEffectMovement.Add(0);
                mEffectMovement.Add(1);
                mEffectMovement.Add(300);
                mEffectMovement.Add(Math.Abs(50));
                mEffectMovement.Add(-100);
                mEffectMovement.Add(200);
                mEffectMovement.Add(200);
            }
            EffectMovement = mEffectMovement;
        }

        [NoToLuaAttribute]
        public void EnterGameState()
        {

        }
        [NoToLuaAttribute]
        public void LeaveGameState()
        {

        }
        [NoToLuaAttribute]
        public void QuitApplication()
        {
        }

        /// <summary>
        /// Inspector view of MonsterDropGroupEase, converting between Ease and int both ways.
        /// </summary>
        [AdvancedInspector.InspectAttribute]
        [NoToLuaAttribute]
        public Ease MonsterDropGroupEaseEnum
        {
            get
            {
                return (Ease)MonsterDropGroupEase;
            }
            set
            {
                MonsterDropGroupEase = (int)value;
            }
        }


        /// <summary>
        /// Repeated Awake calls do not grow MonsterEntityTypes, because HashSet ignores duplicates.
        /// </summary>
        void Awake()
        {
            Instance = this;
            MonsterEntityTypes.Add(ConfigData.eEntityType.BOSS);
            MonsterEntityTypes.Add(ConfigData.eEntityType.ELITE);
            MonsterEntityTypes.Add(ConfigData.eEntityType.MONSTER);
            GameState.GameModeManager.Instance.RegisterControl(Instance);
        }

        // 更新怪物掉落
        void MonsterGroupUpdate()
        {
            // When a group finishes it is removed and the method returns, so at most one group is
            // removed per frame. Groups after it skip that frame.
            for (int i = 0; i < mMonsterDropGroup.Count; i++)
            {
                if (mMonsterDropGroup[i].Update())
                {
                    mMonsterDropGroup.RemoveAt(i);
                    return;
                }
            }
        }


        void ClientDropUpdate()
        {

            // The check comes before the timer, so QueueTimePass only grows while events are
            // pending.
            if (QueueClientDropEvent.Count == 0) 
            {
                return;
            } 
            PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
            // With no player, every pending event is dropped rather than kept.
            if (!PlayerAvatarControl.HasPlayer)
            {
                QueueClientDropEvent.Clear();
                return;
            }
            QueueTimePass += Time.deltaTime;
            if (QueueTimePass < 0.1f)
            {
                return;
            }
            QueueTimePass = 0.0f;

            // The event is dequeued before the scene check, so an event for another scene is
            // discarded, not retried.
            ClientDropEvent evt = QueueClientDropEvent.Dequeue();
            ushort sceneId = UnityCommon.Singleton<SceneModel>.Instance().CurrentSceneConfig.Scene_id;
            if (sceneId != evt.sceneId)    // 场景不符合
            {
                return;
            }

            Vector2 v2 = player.GetPosition2D();
            // For example, with the player at (0,0), an event at (12.5,15.5) is about 19.9 away
            // and spawns. One at (15.5,15.5) is about 21.9 away and is discarded.
            if (Vector2.Distance(v2, new Vector2(evt.x, evt.z)) < MAX_COLLECT_RANGE)
            {
                ClientDropObject drop = EntityStaticPrefabs.Instance.CreateClientDropObject(evt.itemId);
                // Uses Unity's object truth test, so a missing prefab result is skipped.
                if (drop)
                {
                    drop.Spawn(evt.type, evt.count, player, evt.x, evt.z, evt.itemId);
                }
            }
        }

        /// <summary>
        /// Runs only while the component is enabled. Spawn_ClientDropObject enables it and
        /// Clear_ClientDropObject disables it.
        /// </summary>
        void Update()
        {            
            MonsterGroupUpdate();
            ClientDropUpdate();
        }

        /************************************************************************/
        /* 外部调用接口                                                         */
        /************************************************************************/
        [NoToLuaAttribute]
        public static void Request_PickupDropObject(Creature ent)
        {
            // The entity is made selectable and then has selection suspended for 1 s before the
            // pickup request is sent.
            ent.IsSelectable = true;
            ent.TemporaryDisableSelection(1.0f);
            Req_PickupDropObject(ent.Handle, ent.EntityAttr.GetInt(attr_drop_object.id));
        }

        [NoToLuaAttribute]
        public static void Recv_PickupDropObject(NetPacket np)
        {
            // Returns before reading the packet, so the reply is ignored if no instance exists.
            if (Instance == null)
            {
                return;
            }
            byte result;
            long handler;
            Protocol_15.Protocol_1_recv(np, out result, out handler);
            DropObjectInterface.LastPickupResult = result;
            if (result == 0)
            {
                // The target is cleared before the entity is removed, so the player does not keep
                // targeting a handle that is about to disappear.
                EntityManager.Instance.ClearCurrentTarget(handler);
                Creature ent = null;
                if (EntityManager.Instance.FindEntity(handler, out ent))
                {
                    DropObject drop = (ent as DropObject);
                    PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;

                    if (drop != null && PlayerAvatarControl.HasPlayer)
                    {
                        // The visual projection and the Lua notification happen only when the
                        // entity is a DropObject and a player exists.
                        drop.Project(player, EffectMovement);
                        int dropID = drop.EntityAttr.id;
                        int dropCount = ent.EntityAttr.drop_count;
                        LuaTable luaTable = PlayerAvatarControl.PlayerAvatar.GetLuaTable();
                        if (luaTable != null)
                        {
                            luaTable.Call("CsharpCallOnDropObjectCollect", dropID, dropCount);
                        }
                    }

                }
                // Removal happens on every success, whether or not the entity was found.
                EntityManager.Instance.RemoveEntity(handler, 0);
                if (Instance.OnRecvDropObjectPickupSuccessHandler != null)
                {
                    Instance.OnRecvDropObjectPickupSuccessHandler(result, handler);
                }
            }
            else
            {
                // Result 2 also shows a player notice. The error handler is called for every
                // nonzero result.
                if (result == (byte)2)
                {
                    GameInterface.SendPlayerNotify("背包已经满了无法拾取，请清理背包");
                }

                if (Instance.OnRecvDropObjectPickupErrorHandler != null)
                {
                    Instance.OnRecvDropObjectPickupErrorHandler(result, handler);
                }
            }
        }

        [NoToLuaAttribute]
        public static void Recv_RemoveDropObject(NetPacket np)
        {
            long handler;
            Protocol_15.Protocol_3_recv(np, out handler);
            EntityManager.Instance.ClearCurrentTarget(handler);
            EntityManager.Instance.RemoveEntity(handler, 0);
     
        }

        [NoToLuaAttribute]
        public static void Recv_ClientDropObject(NetPacket np)
        {
            // Fields are read in packet order. The integer coordinates are offset by half a unit,
            // so 12 becomes 12.5.
            float x = np.ReadInt() + 0.5f;
            float z = np.ReadInt() + 0.5f;
            int type = np.ReadInt();
            int count = np.ReadInt();
            int monsterId = np.ReadInt();
            int sceneId = np.ReadInt();
            // Server-sent client drops carry no item id, so 0 is passed.
            Spawn_ClientDropObject(x, z, type, count, monsterId, sceneId, 0);

        }

        /// <summary>
        /// Updates the timeout attribute of a cached entity. An unknown handle is ignored.
        /// </summary>
        public static void Recv_UpdateDropTimeOut(NetPacket np)
        {
            long handler;
            int drop_timeout;
            Protocol_15.Protocol_4_recv(np, out handler, out drop_timeout);
            Dictionary<long, Creature> mEntityCache = EntityManager.Instance.Entities;
            Creature ent;
            if (mEntityCache.TryGetValue(handler, out ent))
            {
                ent.EntityAttr.drop_timeout = drop_timeout;
            }
        }

        /// <summary>
        /// Spawns a local drop near the player after waitTime. Here id becomes the item id and type
        /// becomes the money id.
        /// </summary>
        public static void Recv_ClientDropObjec_Carges(float waitTime, long monsterId, int id, int type, int count, float deadTime) 
        {
            PlayerAvatar playarer = PlayerAvatarControl.PlayerAvatar;
            float x = playarer.transform.position.x;
            float z = playarer.transform.position.z;

            // The integer overload of Random.Range excludes its maximum, so each offset is -3 to
            // 2. For example, player x 10 gives 7 to 12.
            x += UnityEngine.Random.Range(-3, 3);
            z += UnityEngine.Random.Range(-3, 3);

            uint item_id = (uint)id;
            Instance.StartCoroutine(WaitSpawnClientDrop(waitTime, x, z, item_id, type, count, deadTime));
        }


        [NoToLuaAttribute]
        static IEnumerator WaitSpawnClientDrop(float waitTime, float x,float z, uint item_id, int money_id, int count, float killtime) 
        {
            yield return new WaitForSeconds(waitTime);

            Spawn_DropObject(x, z, item_id, money_id, count, killtime); 
        }


        /************************************************************************/
        /* 外部调用C#接口                                                       */
        /************************************************************************/
        public static void Req_PickupDropObject(long handler, int ItemID)
        {
            Protocol_15.Protocol_1_send(handler);
        }

        /// <summary>
        /// The collector component is added if it is missing. CollectRange is static, so every
        /// collector shares it. A radius of 0.1 is raised to 0.3.
        /// </summary>
        public static void Create_DropObjectCollector(long handler, float radius, float AIRadius = 10.0f)
        {
            Creature ent = null;
            if (!EntityManager.Instance.FindEntity(handler, out ent))
            {
                return;
            }
            DropObjectCollector doc = ent.GetComponent<DropObjectCollector>();
            if (doc == null)
            {
                doc = ent.gameObject.AddComponent<DropObjectCollector>();
            }
            CollectRange = Mathf.Max(MinCollectRange, radius);
            doc.DropObject_AIHook_Radius = Mathf.Max(MinCollectRange, AIRadius);
        }

        /// <summary>
        /// The component is enabled exactly when at least one pickup flag is true. It must already
        /// exist, having been added by Create_DropObjectCollector.
        /// </summary>
        public static void Enable_DropObjectCollector(long handler, bool pickupItem, bool pickupMoney)
        {
            Creature ent = null;
            if (!EntityManager.Instance.FindEntity(handler, out ent))
            {
                return;
            }
            DropObjectCollector doc = ent.GetComponent<DropObjectCollector>();
            
            doc.IsPickupItem = pickupItem;
            doc.IsPickupMoney = pickupMoney;

            if (pickupItem || pickupMoney)
            {
                doc.enabled = true;
            }
            else
            {
                doc.enabled = false;
            }            
        }

        /// <summary>
        /// Replaces both callbacks. Passing null means that outcome calls nothing.
        /// </summary>
        public static void SetOnRecvDropObjectPickup(OnRecvDropObjectPickup okcb, OnRecvDropObjectPickup errcb)
        {
            Instance.OnRecvDropObjectPickupSuccessHandler = okcb;
            Instance.OnRecvDropObjectPickupErrorHandler = errcb;
        }
        #region ClientSideDropObject
        [NoToLuaAttribute]
        public static void Spawn_ClientDropObject(float x, float z, int mt, int count, int monsterId, int sceneId, int itemId)
        {
            if (!SetClientDropEvent(x, z, mt, count, monsterId, sceneId, itemId))
            {
                Instance.QueueClientDropEvent.Enqueue(new ClientDropEvent(sceneId, x, z, mt, count, itemId));
            }
            Instance.enabled = true;
        }
        #endregion

        #region ServerSideDropObject
        [NoToLuaAttribute]
        static IEnumerator TimeOut(float t, CreaturePtr ptr)
        {
            yield return new WaitForSeconds(t);
            if (ptr.IsVaild)
            {
                GameObject.DestroyImmediate(ptr.Object.gameObject);
            }
        }

        [NoToLuaAttribute]
        public static Creature Spawn_DropObject(float x, float z, uint item_id, int money_id, int count, float killtime)
        {
            monster_attr attr = PoolSystem.ContainerObjectPoolManager.Instance.Alloc<monster_attr>();
            attr.id = (int)item_id;
            attr.drop_count = count;
            attr.drop_money_id = money_id;
            attr.handle = 0;
            attr.name = string.Empty;
            attr.type = (int)ConfigData.eEntityType.DROP_OBJECT;
            attr.x = (int)(x * 100);
            attr.y = (int)(z * 100);
            DropObject ptr = EntityManager.CreateDropObject(attr);
            ptr.InitWithAttr(attr);

            EntityManager.SpawnCreature(ptr, attr.type, -2);
            Instance.AddFakeDropObject(ptr);
            ptr.transform.SetParent(EntityManager.Instance.entityRoot, false);
            return ptr;
        }

        [NoToLuaAttribute]
        public static void Clear_ClientDropObject()
        {
            Instance.QueueClientDropEvent.Clear();
            Instance.enabled = false;
            for (int i = 0; i < ClientDropObject.sAliveClientDropObjects.Count; ++i)
            {
                ClientDropObject.sAliveClientDropObjects[i].Despawn();
            }
        }
        #endregion

        /*
        * 添加怪物掉落，需要怪物监听血量消失，
        * Lua接口需要LUA保存好entity，背后绑定需要增加怪物掉落组
        */
        [NoToLuaAttribute]
        public static void AddDropObjectGroup(long monsterHandle, Vector3 position, float dropRadius, float delay, long drophandle)
        {
            for (int i = 0; i < mMonsterDropGroup.Count; i++)
            {
                if (mMonsterDropGroup[i].handle == monsterHandle)
                {
                    mMonsterDropGroup[i].drops.Add(drophandle);
                    return;
                }
            }
            MonsterDropGroup group = new MonsterDropGroup();
            mMonsterDropGroup.Add(group);
            group.drops.Add(drophandle);
            group.position = position;
            group.handle = monsterHandle;
            group.duetime = Time.unscaledTime + delay;
            group.dropRadius = dropRadius;
        }

        // 设置怪物掉落动画
        public static void SetMonsterDropAnimation(int ease, float speed)
        {
            // The ease is an Ease enum value given as an int.
            Instance.MonsterDropGroupEase = ease;
            Instance.MonsterDropGroupMoveSpeed = speed;
        }



        #region FakeDropObject
        [NoToLuaAttribute]
        public static bool SetClientDropEvent(float x, float z, int mt, int count, int monsterId, int sceneId, int itemId)
        {
            // Returns true when the monster's falseDrop config decides the drop. Mode 0 suppresses
            // it with nothing queued, and mode 1 splits it randomly. A missing monster, missing or
            // empty config, or another mode returns false.
            ConfigData.monsterconfig mon = UnityCommon.Singleton<MonsterModel>.Instance().GetMonster(monsterId);
            if (mon == null)
            {
                return false;
            }

            List<int> dropcfg = mon.falseDrop;
            if (dropcfg == null)
            {
                return false;
            }
            if (dropcfg.Count == 0)
            {
                return false;
            }

            switch (dropcfg[0])
            {
                case 0:
                    {
                        return true;
                    }
                case 1:
                    {
                        return RandomRangeClientDrop(x, z, mt, count, monsterId, sceneId, dropcfg, itemId);
                    }
                default:
                    {
                        return false;
                    }
            }
        }


        [NoToLuaAttribute]
        public static bool RandomRangeClientDrop(float x, float z, int mt, int count, int monsterId, int sceneId, List<int> dropcfg        , int itemId)
        {
            if (dropcfg.Count == 4)
            {
                OptionInterface.ClientDropObject_random_range = dropcfg[3];
            }
            else
            {
                OptionInterface.ClientDropObject_random_range = 1.5f;
            }

            if (dropcfg.Count < 3)
            {
                return false;
            }

            int from = dropcfg[1];
            int to = dropcfg[2];


            // The count is split into random chunks. With from 2, to 5 and count 7, chunks are 2
            // to 4. Drawing 4 leaves 3, then a draw of 3 or 4 is capped at 3, giving two events.
            while (count > 0)
            {
                int tmp = (UnityEngine.Random.Range(from, to));
                if (tmp >= count)
                {
                    tmp = count;
                }
                count -= tmp;
                ClientDropEvent clientDrpEvent = new ClientDropEvent(sceneId, x, z, mt, tmp, itemId);
                Instance.QueueClientDropEvent.Enqueue(clientDrpEvent);
                
            }
            return true;
        }



        public static bool BagIsMax = false;
        /// <summary>
        /// Waits 0.5 s, then every 1 s flies one queued drop to the player and kills it. If the
        /// player disappears it stops, leaving the rest queued, and in both cases clears the active
        /// flags.
        /// </summary>
        private IEnumerator PackupFakeDropObject()
        {
            yield return Yielders.GetWaitForSeconds(0.5f);
            while (m_FakeDropObject.Count > 0)
            {
                if (!PlayerAvatarControl.HasPlayer)
                {
                    break;
                }								
                yield return Yielders.GetWaitForSeconds(1.0f);				
                DropObject drop = m_FakeDropObject.Dequeue();
                PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
                drop.Project(player, EffectMovement);
                drop.KillSelf();
            }
            m_FakeDropObjectCoroutineActive = false;
            m_FakeDropObjectCoroutine = null;
        }

        /// <summary>
        /// Without a player the drop is not queued and stays in the world. A coroutine starts only
        /// if none is active.
        /// </summary>
        protected void AddFakeDropObject(DropObject dropObject)
        {
            if (!PlayerAvatarControl.HasPlayer)
            {
                return;
            }
            m_FakeDropObject.Enqueue(dropObject);
            if (!m_FakeDropObjectCoroutineActive)
            {
                m_FakeDropObjectCoroutineActive = true;
                m_FakeDropObjectCoroutine = StartCoroutine(PackupFakeDropObject());
            }
        }

        /// <summary>
        /// Inspector readout of the DropObject counter.
        /// </summary>
        [AdvancedInspector.InspectAttribute]
        [NoToLuaAttribute]
        public int DropObjectCount
        {
            get
            {
                return DropObject.sDropObjectCount;
            }
        }
        #endregion

        [NoToLuaAttribute]
        public void LeaveSceneMap()
        {
            if (m_FakeDropObjectCoroutineActive)
            {
                StopCoroutine(Instance.m_FakeDropObjectCoroutine);
                m_FakeDropObjectCoroutineActive = false;
                m_FakeDropObjectCoroutine = null;
                while (m_FakeDropObject.Count > 0)
                {
                    DropObject drop = m_FakeDropObject.Dequeue();
                    drop.KillSelf();
                }
            }               
        }
        /// <summary>
        /// Minimum seconds between pickups allowed by IsCollectCD.
        /// </summary>
        public static float CollectCD = 1f;
        /// <summary>
        /// Time of the last pickup IsCollectCD allowed. It starts at 0, so the first call after
        /// more than CollectCD seconds of game time is allowed.
        /// </summary>
        private static float CollectCDTimestamp = 0f;
        [NoToLuaAttribute]
        public const float MinCollectCD = 0f;

        /// <summary>
        /// Shared by all collectors. Create_DropObjectCollector overwrites it with a value of at
        /// least MinCollectRange.
        /// </summary>
        public static float CollectRange = 0.5f;

        [NoToLuaAttribute]
        public const float MinCollectRange = 0.3f;

        /// <summary>
        /// Squared form of MinCollectRange, 0.09, for comparing against squared distances.
        /// </summary>
        [NoToLuaAttribute]
        public const float MinCollectRangeSQR = MinCollectRange * MinCollectRange;

        public static float CollectAITimeout = 1;

        public static float NotifyMsgCoolDown = 5.0f;

        public static bool HasDropObjectPickUp = false;

        public static bool IsOutSideLoot = false;

        // 拾取是否有冷却
        public static bool IsCollectCD()
        {
            // Returning false means pickup is allowed and restarts the cooldown. With CollectCD 1
            // and the last allowed pickup at 10.0, a call at 10.5 returns true, and a call at 11.2
            // returns false and stores 11.2.
            if (Time.time - CollectCDTimestamp > CollectCD)
            {
                CollectCDTimestamp = Time.time;
                return false;
            }            
            return true;
        }

    }
}
