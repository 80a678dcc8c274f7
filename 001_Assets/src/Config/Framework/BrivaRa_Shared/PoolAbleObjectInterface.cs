/*
 * Defines SkillRecord, a pooled object that stores which entity handle used which skill and
 * action, at what x/z world position, and when. Create takes an instance through the pool's
 * _Create and fills it with Set, which stamps the current time. PoolAbleObjectInterface listens
 * for game state changes; only StartupApplication acts, calling SkillRecord.Initialize, while the
 * other three callbacks do nothing.
 */
using Common;
using UnityCommon;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 技能释放点记录
    /// </summary>
    public class SkillRecord : PoolAbleObject<Framework.SkillRecord>
    {
        /// <summary>
        /// 战斗实体唯一ID
        /// </summary>
        public long srcHandle;

        /// <summary>
        /// 技能ID
        /// </summary>
        public int skillID;

        /// <summary>
        /// 动作ID
        /// </summary>
        public int actionID;

        /// <summary>
        /// 释放技能源的世界坐标
        /// </summary>
        public float x, z;

        /// <summary>
        /// 记录点时间戳
        /// </summary>
        public float timestamp;

        /// <summary>
        /// Overwrites every field, so a reused pooled instance keeps none of its earlier values.
        /// </summary>
        public void Set(long h, int sid, int aid, float _x, float _z)
        {
            srcHandle = h;
            skillID = sid;
            actionID = aid;
            x = _x;
            z = _z;
            // Time.time is the scaled game time in seconds at the moment Set runs.
            timestamp = Time.time;
        }

        public static SkillRecord Create(long h, int sid, int aid, float _x, float _z)
        {
            // The instance comes from the PoolAbleObject base, not from a constructor, and is
            // filled before it is returned.
            var o = _Create();
            o.Set(h, sid, aid, _x, _z);
            return o;
        }
    }

    public class PoolAbleObjectInterface : Singleton<Framework.PoolAbleObjectInterface>, IGameStateListener
    {
        public void StartupApplication()
        {
            SkillRecord.Initialize();
        }

        public void EnterGameState()
        {
        }

        public void LeaveGameState()
        {
        }

        public void QuitApplication()
        {
        }
    }
}
