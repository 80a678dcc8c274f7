/*
 * How a direction is given: none, an explicit direction, or a target point.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum eDirectionMode
    {
        eNone = 0,
        eDIR = 1,
        eTargetPoint = 2,
    }
}
