/*
 * A shared singleton that moves its own GameObject to a followed creature each LateUpdate.
 * Choosing eNone disables the component, which also stops the following.
 */
using UnityCommon;
using UnityEngine;

namespace SceneRender
{
    public enum ProjectorShadowType
    {
        eNone = 0,
        eHard,
        eSoft,
    }

    public class ShadowMgr : SharedSingletonBehaviour<ShadowMgr>
    {
        public Vector3 m_shadowSunDir;

        ProjectorShadowType m_ShadowType = ProjectorShadowType.eHard;

        public void SetShadowType(ProjectorShadowType type)
        {
            m_ShadowType = type;
            // While disabled, LateUpdate does not run, so following resumes only after a type
            // other than eNone is set.
            enabled = type != ProjectorShadowType.eNone;
        }

        CreaturePtr m_followTarget;

        public void SetFollowTarget(CreaturePtr target)
        {
            m_followTarget = target;
        }

        void LateUpdate()
        {
            // Following happens only while a target is set and its IsVaild is true.
            if (m_followTarget != null && m_followTarget.IsVaild)
            {
                // Unity calls LateUpdate after every Update of the frame, so this reads the
                // creature's position for the current frame.
                transform.position = m_followTarget.ThisTransform.position;
            }
        }
    }
}
