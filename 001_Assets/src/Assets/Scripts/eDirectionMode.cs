namespace BehaviorDesigner.Runtime.Tasks
{
    // How a movement task turns the creature: not at all, to its target direction when the move ends,
    // or towards the target point when the move starts.
    public enum eDirectionMode
    {
        eNone = 0,
        eDIR = 1,
        eTargetPoint = 2,
    }
}
