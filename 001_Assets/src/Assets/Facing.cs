/*
 * Three-valued option with implicit codes: eNone 0, eDest 1, eSrc 2.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum Facing
    {
        eNone,
        eDest,
        eSrc,
    }
}
