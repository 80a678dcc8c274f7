/*
 * Three state behaviours that tell the owning actor an animation has ended, each at a different
 * moment: when the state machine exits, when a state is entered, or when a state exits. Each gets
 * the callback through GetMonoOnEndOfAnimation and does nothing if none was found. A negative
 * EndOfAnimationStateID reports the Animator's current nStateID instead of the fixed value. With
 * ActorAnimControl as the receiver, the reported ID becomes its AnimationID.
 */
using ActorAnimator;
using UnityEngine;

/// <summary>
/// 当StateMachine退出时触发回调，通知逻辑动画到了。In Entity Mode
/// </summary>
public class EndAnimationWhenMachineExit : ActorStateMachineControllerBase
{
    public override void OnAwake() { }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        var endAnimationFunc = GetMonoOnEndOfAnimation(animator);

        if (endAnimationFunc != null)
        {
            // For example, with EndOfAnimationStateID -1 and nStateID 5 this reports 5; with 0 it
            // reports 0 whatever nStateID holds.
            if (EndOfAnimationStateID < 0)
            {
                //根据进StateMachine时的状态机确定ID，脚本应用于多.State的StateMachine中
                int state = animator.GetInteger(ActorStateMachineControllerBase.stateIDHash);
                endAnimationFunc(state);
            }
            else
            {
                endAnimationFunc(EndOfAnimationStateID);
            }
        }
    }
}
/// <summary>
/// 当StateEntery时触发回调，通知逻辑动画到了。In Entity Mode
/// </summary>
public class EndAnimationWhenStateEnter : ActorStateMachineControllerBase
{
    public override void OnAwake() { }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var endAnimationFunc = GetMonoOnEndOfAnimation(animator);
        if (endAnimationFunc != null)
        {
            // The same negative-means-current rule as the state machine exit version, applied on
            // entering the state.
            if (EndOfAnimationStateID < 0)
            {
                endAnimationFunc(animator.GetInteger(ActorStateMachineControllerBase.stateIDHash));
            }
            else
            {
                endAnimationFunc(EndOfAnimationStateID);
            }
        }
    }

}

/// <summary>
/// 当StateExit时触发回调，通知逻辑动画到了。In Entity Mode
/// </summary>
public class EndAnimationWhenStateExit : ActorStateMachineControllerBase
{
    public override void OnAwake() { }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var endAnimationFunc = GetMonoOnEndOfAnimation(animator);
        if (endAnimationFunc != null)
        {
            if (EndOfAnimationStateID < 0)
            {
                //根据进StateMachine时的状态机确定ID，脚本应用于多.State的StateMachine中
                endAnimationFunc(animator.GetInteger(ActorStateMachineControllerBase.stateIDHash));
            }
            else
            {
                //脚本应用于单.State的StateMachine中
                endAnimationFunc(EndOfAnimationStateID);
            }
        }
    }
}
