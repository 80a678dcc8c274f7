/*
 * Behavior tree action that, when it starts, pauses or resumes the animator of the nearest
 * Creature up the hierarchy according to IsPause, and then succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    //暂停动作
    public class PauseAnimator : Action
    {
        public bool IsPause = false;
        GameLogic.Creature mCreature;

        public override void OnAwake()
        {
            mCreature = gameObject.GetComponentInParent<GameLogic.Creature>();
        }

        public override void OnStart()
        {
            mCreature.PauseAnimator(IsPause);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
