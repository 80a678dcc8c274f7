/*
 * Phases of an effect move, eNone 0 through eAttach 4.
 */
namespace GameEffects
{
    /// <summary>
    /// 特效移动的阶段
    /// </summary>
    public enum MoveStep
    {
        eNone,
        eTween,
        eTrace,
        eDelay,
        eAttach,
    }
}
