/*
 * Finds the scene entities that match an id and an entity type, and writes the GameObjects of up
 * to ten of them into ten shared variables in result order. OnAwake gathers the ten slots into a
 * list. OnUpdate fills the slots and then empties that list. OnStart rebuilds the list when it is
 * empty, so each run needs OnStart before OnUpdate. The task returns Success even when the lookup
 * finds nothing.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using System;
using System.Collections.Generic;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("获得场景中指定id的实体")]
    [TaskIcon("Assets/Icons/GetEntities.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class GetEntities : Action
    {

        public ConfigData.eEntityType entityType;
        [Tooltip("entity id")]
        public SharedInt id;
        public SharedGameObject storeValue0;
        public SharedGameObject storeValue1;
        public SharedGameObject storeValue2;
        public SharedGameObject storeValue3;
        public SharedGameObject storeValue4;
        public SharedGameObject storeValue5;
        public SharedGameObject storeValue6;
        public SharedGameObject storeValue7;
        public SharedGameObject storeValue8;
        public SharedGameObject storeValue9;

        /// <summary>
        /// Index i maps to storeValue{i}, and the list is emptied at the end of every OnUpdate.
        /// </summary>
        private List<SharedGameObject> goList = new List<SharedGameObject>();

        public override void OnAwake()
        {
            goList.Add(storeValue0);
            goList.Add(storeValue1);
            goList.Add(storeValue2);
            goList.Add(storeValue3);
            goList.Add(storeValue4);
            goList.Add(storeValue5);
            goList.Add(storeValue6);
            goList.Add(storeValue7);
            goList.Add(storeValue8);
            goList.Add(storeValue9);
        }
        public override void OnStart()
        {
            // Refills the list that the previous OnUpdate cleared, so a task that runs again still
            // has ten slots to write into.
            if (goList.Count == 0) OnAwake();
        }

        public override TaskStatus OnUpdate()
        {
            List<Creature> entityList = EntityManager.Instance.GetEntitiesByID((uint)id.Value, entityType);
            for (int i=0;i<entityList.Count;i++)
            {
                GameObject go = entityList[i].gameObject;
                // Only the first ten matches are stored. For example, 12 matches fill slots 0–9
                // and the loop breaks at i = 10. Three matches fill slots 0–2 and leave slots 3–9
                // holding their earlier values.
                if (i<10)
                {
                    goList[i].SetValue(go); 
                }
                else
                {
                    break;
                }
            }
            
            // Emptied so that the next OnStart rebuilds the list instead of adding a second set of
            // ten slots after the first.
            goList.Clear();
            return TaskStatus.Success;
        }
        public override void OnReset()
        {
            // Resets the id to 0 and every slot to null.
            id.Value = 0;
            storeValue0.Value = null;
            storeValue1.Value = null;
            storeValue2.Value = null;
            storeValue3.Value = null;
            storeValue4.Value = null;
            storeValue5.Value = null;
            storeValue6.Value = null;
            storeValue7.Value = null;
            storeValue8.Value = null;
            storeValue9.Value = null;
        }
    }
}
