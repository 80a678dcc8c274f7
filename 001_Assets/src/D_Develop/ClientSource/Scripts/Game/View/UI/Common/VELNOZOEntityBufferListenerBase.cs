/*
 * Base for components that follow one entity's buffs through the shared EntityBuffManager.
 * SetTarget moves the listener registration from the previous handle to the new one and stores the
 * click callback for subclasses to use. Clear and OnDestroy undo both the registration and the
 * callback. Subclasses implement the buff callbacks that the manager invokes.
 */
using UnityEngine;
using GameLogic;
using System.Collections.Generic;


namespace VELNOZO
{
    public abstract class VELNOZOEntityBufferListenerBase : MonoBehaviour, EntityBuffManager.IEntityBuffEventListener
    {
        [AdvancedInspector.Inspect]
        protected long m_handle;
        public delegate void OnBuffClick(int buff_id, int buff_time, int buff_count);
        protected OnBuffClick m_buffClick;
        /// <summary>
        /// A handle of 0 means no target, so nothing is registered or removed for it.
        /// </summary>
        public virtual void SetTarget(long handle, OnBuffClick click)
        {
            if (m_handle != 0)
                UnityCommon.SharedSingletonBehaviour<EntityBuffManager>.Instance.RemoveEntityBuffEventListener(m_handle, this);

            m_handle = handle;
            if (m_handle != 0)
                UnityCommon.SharedSingletonBehaviour<EntityBuffManager>.Instance.AddEntityBuffEventListener(m_handle, this);

            m_buffClick = click;
        }

        public virtual void Clear()
        {
            if (m_handle != 0)
            {
                // Removal is skipped when the manager instance no longer exists, but the handle is
                // still reset to 0.
                if (UnityCommon.SharedSingletonBehaviour<EntityBuffManager>.Instance)
                    UnityCommon.SharedSingletonBehaviour<EntityBuffManager>.Instance.RemoveEntityBuffEventListener(m_handle, this);
                m_handle = 0;
            }
            m_buffClick = null;
        }
        /// <summary>
        /// Unregistering on destroy keeps the manager from calling back into a destroyed component.
        /// </summary>
        protected virtual void OnDestroy()
        {
            Clear();
        }
        /// <summary>
        /// These callbacks are kept out of the Lua bindings. OnClearBuff's flag tells whether the
        /// entity itself was removed.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public abstract void OnInitBuff(List<NetWorkUnit.otherPlayerbufferStruct> input);
        [LuaInterface.NoToLuaAttribute]
        public abstract void OnAddBuff(NetWorkUnit.otherPlayerbufferStruct buf);
        [LuaInterface.NoToLuaAttribute]
        public abstract void OnUpdateBuff(NetWorkUnit.otherPlayerbufferStruct buf);

        [LuaInterface.NoToLuaAttribute]
        public abstract void OnRemoveBuff(NetWorkUnit.otherPlayerbufferStruct buf);
        [LuaInterface.NoToLuaAttribute]
        public abstract void OnClearBuff(bool isEntityRemoved);
    }
}
