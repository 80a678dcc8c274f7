/*
 * Hides and shows client-created creatures based on their ground-plane distance from the player.
 * The manager also creates and tracks these creatures under locally generated handles. Each
 * tracked creature gets a ClientEntityAOE component. At a fixed interval, the manager's Update
 * passes the player's 2D position to every one of them. The mEntities dictionary is kept in step
 * with the shared EntityManager: add, remove and clear update both.
 */
using ActorSystem;
using Helpers;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class ClientEntityAOE : MonoBehaviour
    {
        /// <summary>
        /// Radius on the XZ plane. AddEntity overwrites it with the manager's mCheckRadiu.
        /// </summary>
        public float visibleRadiu = 20;

        public PositionState posState = PositionState.eInSide;

        Transform ThisTransform;

        public enum PositionState
        { 
            eOutSide,
            eInSide,
        }

        public void Awake()
        {
            ThisTransform = transform;
        }

        /// <summary>
        /// posState makes SetActive run only on a change of state. At radius 20, a distance of 25
        /// deactivates the object once, and a later distance of 15 reactivates it. A distance of
        /// exactly 20 keeps whichever state the object was in.
        /// </summary>
        public void CheckPosition(Vector2 mainPlayerPosition)
        {
            float distance = Vector2.Distance(mainPlayerPosition, new Vector2(ThisTransform.position.x, ThisTransform.position.z));
            if (posState == PositionState.eInSide)
            {
                if (distance > visibleRadiu)
                {
                    gameObject.SetActive(false);
                    posState = PositionState.eOutSide;

                }
            }
            else
            {
                if (distance < visibleRadiu)
                {
                    gameObject.SetActive(true);
                    posState = PositionState.eInSide;
                }
            }
        }
    }

    public class ClientEntityManager : MonoBehaviour
    {
        public static long s_handles = 1L;

        float mCheckTime;

        public Dictionary<long, ClientEntityAOE> mEntities = new Dictionary<long, ClientEntityAOE>();

        //检查的时间间隔
        public float mVisibleCheckDeltaTime = 0.2f;
        //LOD间隔
        public float mCheckRadiu = 20f;

        void Update()
        {
            if (!GameState.PlayerAvatarControl.HasPlayer)
                return;
            mCheckTime += Time.deltaTime;
            // The timer resets to 0 rather than subtracting the interval, so any overshoot is
            // dropped and checks come a little less often than every interval.
            if (mCheckTime > mVisibleCheckDeltaTime)
            {
                mCheckTime = 0;
                Vector2 playerPos = GameState.PlayerAvatarControl.PlayerAvatar.GetPosition2D();
                foreach (var v in mEntities)
                {
                    v.Value.CheckPosition(playerPos);
                }
            }
        }



        /// <summary>
        /// The new radius applies only to entities added after this call. Entities already tracked
        /// keep their old radius.
        /// </summary>
        public void Init(float chechRadiu, float chechDeltaTime)
        {
            mCheckRadiu = chechRadiu;
            mVisibleCheckDeltaTime = chechDeltaTime;
        }

        /// <summary>
        /// Positions are scaled by 100 and truncated. For example, x = 12.345 becomes 1234.
        /// </summary>
        public NetWorkUnit.monster_attr GenMonsterAttr(string name, int modelID, float x, float y, float dir, uint ID)
        {
            NetWorkUnit.monster_attr mat = new NetWorkUnit.monster_attr();
            mat.handle = GenerateClientHandle();
            s_handles++;
            mat.name = name;
            mat.type = (int)ObjectType.CollectableCreature;
            mat.body = modelID;
            mat.x = (int)(x * 100);
            mat.y = (int)(y * 100);
            mat.dir = (int)dir;
            // Convert.ToInt32 throws an OverflowException for IDs above int.MaxValue.
            mat.id = Convert.ToInt32(ID);
            return mat;
        }

        /// <summary>
        /// Creates the creature, initializes it, spawns it as a collectable and tracks it under
        /// attr.handle. The creature's lookup ID is returned to the caller.
        /// </summary>
        public int CreateNPC(NetWorkUnit.monster_attr attr)
        {
            var gen = EntityManager.CreateNPC(attr);
            //缓存到nom容器
            gen.InitWithAttr(attr);
            EntityManager.SpawnCreature(gen, (int)ObjectType.CollectableCreature, -1);
            AddEntity(attr.handle, gen);
            //将本地创建的生物的ID传回去
            return gen.objectLookupID;
        }

        public void AddEntity(long handle, Creature ent)
        {
            var laod = ent.gameObject.AddComponent<ClientEntityAOE>();
            laod.visibleRadiu = mCheckRadiu;
            // Dictionary.Add throws on a duplicate handle, and in that case the shared
            // EntityManager is not updated.
            mEntities.Add(handle, laod);
            EntityManager.Instance.AddEntity(handle, ent);
            ent.transform.SetParent(transform, false);
        }

        /// <summary>
        /// Handles this manager does not track are ignored, so other systems' entities cannot be
        /// removed through it.
        /// </summary>
        public void RemoveEntity(long handle, float delay = 0)
        {
            if (mEntities.ContainsKey(handle))
            {
                mEntities.Remove(handle);
                EntityManager.Instance.RemoveEntity(handle, delay);
            }
        }

        public void RemoveAllEntity()
        {
            // Every tracked entity is removed from the shared manager immediately. The dictionary
            // is cleared after the loop, because clearing during it would break the enumeration.
            foreach(var handle in mEntities)
            {
                EntityManager.Instance.RemoveEntity(handle.Key, 0f);
            }
            mEntities.Clear();
        }

        /// <summary>
        /// Increments the counter, then adds the marker 7 either in bits 48 and up (little-endian)
        /// or in the low 16 bits after shifting (big-endian). On a little-endian machine, a counter
        /// going from 1 to 2 returns 0x0007000000000002.
        /// </summary>
        public long GenerateClientHandle()
        {
            s_handles++;
            if (BitConverter.IsLittleEndian)
            {
                return s_handles + 0x0007000000000000L;
            }
            return (s_handles << 16) + 7L;
        }
    }
}
