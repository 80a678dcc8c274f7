/*
 * Behavior tree action that finds a creature by id within one entity type and stores its
 * GameObject in a shared variable, succeeding only when found.
 */
using System.Collections.Generic;
using GameLogic;
using ConfigData;

namespace BehaviorDesigner.Runtime.Tasks
{

    [TaskCategory("Creature")]
    [TaskDescription("获得指定ID的实体")]
    [TaskIcon("Assets/Icons/FindEntity.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class FindEntity : Action
    {
        [Tooltip("entity id")]
        public int id;

        [Tooltip("entity type")]
        public eEntityType entityType = eEntityType.ET_ANIMAL;

        public SharedGameObject storeValue0;

        public override void OnStart()
        {
        }

        public override TaskStatus OnUpdate()
        {
            // A one-element set, rebuilt each update, limits the search to entityType alone.
            HashSet<eEntityType> types = new HashSet<eEntityType>();
            types.Add(entityType);
            Creature target;
            // A negative id wraps to a large unsigned value in this cast.
            bool bfind = EntityManager.Instance.FindEntityTypeID((uint)id, types, out target);
            if (bfind)
            {
                this.storeValue0.SetValue(target.gameObject);
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }

}
