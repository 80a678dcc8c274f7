//*************************************************************************
//	创建日期:	2014/9/12
//	文件名称:	EffectMoveType
//*************************************************************************


namespace GameEffects
{
    /// <summary>
    /// 移动特效类型
    /// </summary>
    public enum EffectMoveType
    {
        /// <summary>
        /// Values run from 0 here to eEffectMoveLineRenderer 10; each Trace kind directly follows
        /// its path kind, e.g. eEffectMove2PointsPath 2 and eEffectMove2PointsPathTrace 3.
        /// </summary>
        eEffectMoveNone,
        eEffectMoveBase, //抽象基类，不能做为类型
        eEffectMove2PointsPath,
        eEffectMove2PointsPathTrace,
        eEffectMove3PointsPath,
        eEffectMove3PointsPathTrace,
        eEffectMoveAttach,
        eEffectMove2PointsDirection,
        eEffectMovePath,
        eEffectMovePathAttach,
        eEffectMoveLineRenderer,
    }
}
