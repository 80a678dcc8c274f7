/*
 * Behavior Designer action that exposes one shared bool flag for destroying windows and overrides
 * none of the task methods.
 */
using VELNOZO;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom")]
    [TaskDescription("关闭窗口")]
    public class UICloseWindow : Action
    {
        public SharedBool IsDestroyWindows;
    }
}
