/*
 * Adds a second attribute type, the destination side, to the comparison base.
 */
using UnityEngine;
using GameSkills.Data;
using GameLogic;
using ActionSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    public class EvalCompareEntityAttrBase2 : EvalCompareEntityAttrBase
    {
        public EntityAttrType dst_type;
    }
}
