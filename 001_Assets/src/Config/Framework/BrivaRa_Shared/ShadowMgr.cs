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

    // The projected shadow of the scene: its kind (set by the graphics quality option) and the sun's
    // direction that the map's light gives. Off (disabled) when the kind is eNone.
    public class ShadowMgr : SharedSingletonBehaviour<ShadowMgr>
    {
        public Vector3 m_shadowSunDir;

        ProjectorShadowType m_ShadowType = ProjectorShadowType.eHard;

        public void SetShadowType(ProjectorShadowType type)
        {
            m_ShadowType = type;
            enabled = type != ProjectorShadowType.eNone;
        }
    }
}
