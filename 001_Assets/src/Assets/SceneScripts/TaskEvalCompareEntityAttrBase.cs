/*
 * Base action that holds the inputs shared by attribute-comparison tasks: a target GameObject, a
 * protocol data type and the source attribute type.
 */
using UnityEngine;
using System;
using GameSkills.Data;
using GameLogic;
using ActionSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    public class EvalCompareEntityAttrBase : Action
    {
        public SharedGameObject InputGameObject;
        public NetWorkUnit.NetWorkProtocolParser.eDataType dataType;
        public EntityAttrType src_type;
    }
}
