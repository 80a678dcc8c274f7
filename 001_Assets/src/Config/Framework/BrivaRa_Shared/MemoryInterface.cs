/*
 * Gives static entry points for clearing the cached pools of the action system and for forcing a
 * garbage collection. ClearActionSystemPools clears the action group pool first and then the
 * action pool, through the same two methods that can also be called on their own.
 */
using UnityEngine;


namespace Framework
{
    /// <summary>
    /// 为Lua提供的内存回收接口
    /// </summary>
    public static class MemoryInterface
    {
        /// <summary>
        /// 清空Action行为树
        /// </summary>
        public static void ClearActionRootPool()
        {
            UnityCommon.Singleton<ActionSystem.ActionGroupPool>.Instance().ClearCache();
        }

        /// <summary>
        /// 清空Action行为
        /// </summary>
        public static void ClearActionPool()
        {
            UnityCommon.Singleton<ActionSystem.ActionPool>.Instance().ClearCache();
        }

        /// <summary>
        /// 清空所有缓存的行为系统
        /// </summary>
        public static void ClearActionSystemPools()
        {
            // Both pools are reached through UnityCommon singletons, so each clear acts on the one
            // shared pool that every other user of that singleton also sees.
            ClearActionRootPool();
            ClearActionPool();
        }

        /// <summary>
        /// 清空实体对象
        /// </summary>
        public static void ClearEntityPools()
        {
        }

        /// <summary>
        /// 回收GC(Garbage Collect)
        /// </summary>
        public static void GC_Collect()
        {
            // With no arguments, GC.Collect collects all generations and blocks the calling thread
            // until it is done, so a call made during gameplay can stall that frame.
            System.GC.Collect();
        }
    }

}
