/*
 * Keeps a scene's creatures in a dictionary keyed by a long handle, with add, find and remove
 * operations, and answers ground raycasts only when IsRealWorld is set, passing them to the grid
 * map. While recordingObjects is true it also records effect ids. ClearResoure then destroys each
 * stored creature's game object, stops every recorded effect and empties the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

using LuaInterface;
namespace Framework
{
    /* 戏里出现过的所有角色会集中在这个容器里
     */

    public class EntityLookup : Common.Scheduler, IEntityWorld
    {
        public bool IsRealWorld = false;//是否实地图

        [AdvancedInspector.Inspect]
        protected Dictionary<long, GameLogic.Creature> m_Entities = new Dictionary<long, GameLogic.Creature>();

        [LuaInterface.NoToLua]
        public bool FindEntity(long handle, out GameLogic.Creature ent)
        {
            return m_Entities.TryGetValue(handle, out ent);
        }
        public System.Collections.Generic.Dictionary<long, GameLogic.Creature> Entities
        {
            get { return m_Entities; }
        }
        public float GroundY = 0; //如果Ground高度不为0，需要使用该值/(经过测试不需要，但保存该置为0，保留接口)

        public virtual void ClearEntities() { m_Entities.Clear(); }
        [LuaInterface.NoToLua]
        public virtual void AddEntity(long handle, GameLogic.Creature obj)
        {
            GameLogic.Creature ent;
            // A handle that is already present is first removed through RemoveEntity, so any
            // override sees the old entry leave and Dictionary.Add does not throw on a duplicate
            // key. The replaced creature is not destroyed.
            if (FindEntity(handle, out ent))
            {
                RemoveEntity(handle, 0);
            }
            m_Entities.Add(handle, obj);
        }

        [LuaInterface.NoToLua]
        public virtual void RemoveEntity(long handle, float delay=0)
        {
            if (m_Entities.ContainsKey(handle))
            {
                m_Entities.Remove(handle);
            }
            return;
        }

        public virtual void HandleFlyHit(long srcHandle, GameLogic.Creature cc, uint SkillID)
        {

        }

        [LuaInterface.NoToLua]
        public virtual bool DetectGroundRaycastHit(float x, float z, out RaycastHit hit)
        {
            if (IsRealWorld)
            {
                return AStarPathFinder.GridMap.Instance.DetectGroundRaycastHit(x, z, out hit);
            }
            else
            {
                // Outside a real world the hit is a default RaycastHit and the result is false, so
                // callers must check the return value before reading hit.
                hit = new RaycastHit();
                return false;
            }

        }

        public virtual Transform entityRoot
        {
            get { return transform; }
        }
        public virtual bool recordingObjects
        {
            get;
            set;
        }
        private HashSet<int> m_recordedEffects = new HashSet<int>();
        public void SaveEffectResoure(int id)
        {
            
            // Ids are stored only while recording is on, and the HashSet keeps each id once.
            if (recordingObjects)
                m_recordedEffects.Add(id);
        }
        public void ClearResoure()
        {

            //clear recorded objects
            foreach (var kv in m_Entities)
            {
                // Null entries are skipped, and Unity destroys the objects at the end of the
                // frame.
                if (kv.Value != null)
                    Object.Destroy(kv.Value.gameObject);
            }
            foreach (var key in m_recordedEffects)
                GameEffects.GameEffectMgr.Instance.StopEffect(key);

            m_Entities.Clear();
        }
    }

}
