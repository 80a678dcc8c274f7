/*
 * Four plane choices for a move path, eXY 0 through eX_INVERSEZ 3.
 */
using UnityEngine;


namespace GameEffects
{
    /// <summary>
    /// 马步线走步路线的平面类型定义
    /// </summary>
    public enum ePlane
    {
        eXY,
        eXZ ,
        eYZ,
        eX_INVERSEZ,
    }
}
