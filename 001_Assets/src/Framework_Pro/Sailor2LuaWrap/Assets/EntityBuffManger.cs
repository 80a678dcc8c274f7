/*
 * Routes buff events for each entity handle to the listeners registered under that handle. When a
 * listener is added for an entity that already exists, it gets the current buff list right away.
 * Otherwise it gets the list later, when OnInitBuff runs for that creature. Add, update, remove
 * and clear events are sent to every listener on the creature's handle. OnFiniBuff drops the whole
 * listener list for a handle.
 */
using UnityEngine;
using UnityCommon;
using ConfigData;
using System.Collections.Generic;
using NetWorkUnit;
using AdvancedInspector;

namespace GameLogic
{
    [AdvancedInspector.AdvancedInspector]
	public class EntityBuffManager : SharedSingletonBehaviour<EntityBuffManager>
	{
        /// <summary>
        /// Callbacks for one entity. OnInitBuff receives null when Initialize is called without a
        /// creature.
        /// </summary>
        public interface IEntityBuffEventListener
         {
             void OnInitBuff(List<NetWorkUnit.otherPlayerbufferStruct> input);
             void OnAddBuff(NetWorkUnit.otherPlayerbufferStruct buf);
             void OnUpdateBuff(NetWorkUnit.otherPlayerbufferStruct buf);
             void OnRemoveBuff(NetWorkUnit.otherPlayerbufferStruct buf);
             void OnClearBuff(bool entityRemoved);
         }

         /// <summary>
         /// Keyed by entity handle. Adding does not check for duplicates, so one listener
         /// registered twice under the same handle receives each event twice.
         /// </summary>
         [AdvancedInspector.Inspect][System.NonSerialized]
         public Dictionary<long, List<IEntityBuffEventListener>> m_EntityBuffListeners = new Dictionary<long, List<IEntityBuffEventListener>>();

         internal void Initialize(IEntityBuffEventListener evt, Creature creature)
         {
             if (creature == null)
             {
                 evt.OnInitBuff(null);
                 return;
             }

             evt.OnInitBuff(creature.NetBufferInfo);
         }

        /// <summary>
        /// The listener is stored even if EntityManager cannot find the handle yet. In that case
        /// its first buff list arrives through OnInitBuff.
        /// </summary>
        public void AddEntityBuffEventListener(long handle, IEntityBuffEventListener evt)
        {	
	        List<IEntityBuffEventListener> list = null;
            if (!m_EntityBuffListeners.TryGetValue(handle, out list))
            {
                list = new List<IEntityBuffEventListener>();
                m_EntityBuffListeners.Add(handle, list);
            }

            list.Add(evt);

            Creature creature = null;
            if (EntityManager.Instance.FindEntity(handle, out creature))
            {
                Initialize(evt, creature);
            }
        }

		/// <summary>
		/// Only the first matching entry is removed. The loop breaks right after RemoveAt, so the
		/// shifted indices do not matter. An emptied list is dropped together with its handle, so
		/// the dictionary keeps no empty lists.
		/// </summary>
		public void RemoveEntityBuffEventListener(long handle, IEntityBuffEventListener evt)
		{
			List<IEntityBuffEventListener> list = null;
            if (m_EntityBuffListeners.TryGetValue(handle, out list))
            {
                for (int index = 0; index < list.Count; index++)
                {
                    if (list[index] == evt)
                    {
                        list.RemoveAt(index);

                        if (list.Count == 0)
						{
							m_EntityBuffListeners.Remove(handle);
						}
                        break;
                    }
                }
            }
		}

        /// <summary>
        /// Sends the creature's full buff list again to each listener on its handle. When
        /// NetBufferInfo is null it returns early, so no listener is told anything.
        /// </summary>
        public void OnInitBuff(Creature creature)
        {
            List<NetWorkUnit.otherPlayerbufferStruct> input = creature.NetBufferInfo;
            if (input == null)
            {
                return;
            }

            List<IEntityBuffEventListener> list = null;
            if (m_EntityBuffListeners.TryGetValue(creature.Handle, out list))
            {
                for (int index = 0; index < list.Count; index++)
                {
                    IEntityBuffEventListener evt = list[index];
                    Initialize(evt, creature);
                }
            }
        }

        /// <summary>
        /// Drops every listener for the handle without calling any callback on them. Later events
        /// for that handle reach no one until listeners are added again.
        /// </summary>
        public void OnFiniBuff(Creature creature)
        {
            if (m_EntityBuffListeners.ContainsKey(creature.Handle))
                m_EntityBuffListeners.Remove(creature.Handle);
        }

        /// <summary>
        /// OnAddBuff, OnUpdateBuff and OnRemoveBuff call listeners in the order they were
        /// registered. A creature with no listeners is ignored.
        /// </summary>
        public void OnAddBuff(Creature creature, otherPlayerbufferStruct buf)
        {
            List<IEntityBuffEventListener> list = null;
            if (m_EntityBuffListeners.TryGetValue(creature.Handle, out list))
            {
                for (int index = 0; index < list.Count; index++)
                {
                    list[index].OnAddBuff(buf);
                }
            }
        }

        public void OnUpdateBuff(Creature creature, otherPlayerbufferStruct buf)
        {
            List<IEntityBuffEventListener> list = null;
            if (m_EntityBuffListeners.TryGetValue(creature.Handle, out list))
            {
                for (int index = 0; index < list.Count; index++)
                {
                    list[index].OnUpdateBuff(buf);
                }
            }
        }

        public void OnRemoveBuff(Creature creature, otherPlayerbufferStruct buf)
        {
            List<IEntityBuffEventListener> list = null;
            if (m_EntityBuffListeners.TryGetValue(creature.Handle, out list))
            {
                for (int index = 0; index < list.Count; index++)
                {
                    list[index].OnRemoveBuff(buf);
                }
            }
        }

        public void OnClearBuff(Creature creature, bool entityRemoved)
        {
             OnClearBuff(creature.Handle, entityRemoved);
        }

        /// <summary>
        /// Lets callers clear by handle when they have no Creature object. The entityRemoved flag
        /// is passed unchanged to each listener.
        /// </summary>
        public void OnClearBuff(long hande, bool entityRemoved)
        {
            List<IEntityBuffEventListener> list = null;
            if (m_EntityBuffListeners.TryGetValue(hande, out list))
            {
                for (int index = 0; index < list.Count; index++)
                {
                    list[index].OnClearBuff(entityRemoved);
                }
            }
        }
    }
}
