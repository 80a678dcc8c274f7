/*
 * Enums for particle paths: one Sin distribution, four path types, and the XY and XZ planes.
 */
using GameLogic;
using Framework;
using UnityEngine;

namespace GameEffects
{
    public enum ePathDistribution
    {
        Sin,
    }

    public enum ePathType
    {
        Scale,
        Cull,
        Attach,
        Line,
    }

    /// <summary>
    /// 由横平面和纵向垂直面组成
    /// </summary>
    public enum ePathPlane
    {
        XY,
        XZ,
    }
}
