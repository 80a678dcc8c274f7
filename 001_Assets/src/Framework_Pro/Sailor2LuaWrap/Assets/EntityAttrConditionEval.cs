/*
 * Tests a creature against a filter. Its entity type must equal m_entityType, and unless only the
 * type is checked, an evaluation manager looked up by name from the shared group must also pass.
 */
using ActionSystem;
using UnityCommon;
using ConfigData;

namespace GameLogic
{
    public class EntityAttrConditionEval
    {
        public eEntityType m_entityType;
        public bool m_checkOnlyType;

        private ActionEvalManager m_EvalMananger = null;

        /// <summary>
        /// A null name means the type match alone decides the result. Any other name fetches the
        /// manager that Eval will call.
        /// </summary>
        public void SetCondition(string name)
        {
            if (name == null)
            {
                m_checkOnlyType = true;
            }
            else
            {
                m_EvalMananger = SharedSingletonBehaviour<ActionEvalManagerGroup>.Instance.GetEvalManager(name);
            }
        }

        public bool Eval(Creature cc)
        {
            bool bEntity = cc.EntityType == m_entityType;
            if (bEntity)
            {
                if (m_checkOnlyType)
                {
                    return true;
                }

                // A creature of the matching type reaches this call whenever m_checkOnlyType is
                // false, so a non-null name must have been given to SetCondition first.
                return m_EvalMananger.Eval(cc);
            }
            return false;
        }
        public void SetEntityType(eEntityType entityType)
        {
			m_entityType = entityType;
        }
    };
}
