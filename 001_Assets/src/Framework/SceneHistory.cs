using System.Collections.Generic;
using GameLogic;
using UnityCommon;
using UnityEngine;

namespace Framework
{
    public class SceneHistory : SharedSingletonBehaviour<SceneHistory>
    {
        public class EntityRecord
        {
            public long handle;
            public string name;
            public int type;
            public Vector3 position;
            public float time;
        }

        readonly Dictionary<long, EntityRecord> mEntities = new Dictionary<long, EntityRecord>();

        public void RecordEntity(Creature creature)
        {
            if (creature == null || creature.mEntityAttr == null)
            {
                return;
            }
            EntityRecord record = new EntityRecord();
            record.handle = creature.Handle;
            record.name = creature.mEntityAttr.name;
            record.type = creature.mEntityAttr.type;
            record.position = creature.transform.position;
            record.time = Time.time;
            mEntities[record.handle] = record;
        }

        public void OnEntityCreated(Creature creature)
        {
            if (creature != null)
            {
                mEntities.Remove(creature.Handle);
            }
        }

        // The targets a creature's skill action hit, as the server reports them; none are kept on this side.
        public List<long> GetSkillUseHistoryTargets(long srcHandle, int skillID, int actionID)
        {
            return null;
        }

        public void CleanupHistory()
        {
            mEntities.Clear();
        }
    }
}
