using UnityEngine;

namespace VELNOZO
{
    public class VELNOZO3DDisplayStandUIComponent : MonoBehaviour
    {
        public int StandID { get; private set; }
        public int[] ComponentIDs { get; private set; }
        public float Size { get; private set; }
        public Vector3 Position { get; private set; }
        public Vector3 Rotation { get; private set; }
        public int AnimID { get; private set; }
        public Vector3 Offset { get; private set; }
        public float IdleTime { get; private set; }
        public int SkillID { get; private set; }

        public void SetTarget(int standID, int component0, int component1, int component2, float size, Vector3 position, Vector3 rotation, int animId, Vector3 offset, float idle = 0f)
        {
            StandID = standID;
            ComponentIDs = new int[] { component0, component1, component2 };
            Size = size;
            Position = position;
            Rotation = rotation;
            AnimID = animId;
            Offset = offset;
            IdleTime = idle;
            SkillID = 0;
        }

        public void UseSkill(int skillID)
        {
            SkillID = skillID;
        }

        public void ClearCommonComponents()
        {
            ComponentIDs = null;
            SkillID = 0;
        }
    }
}
