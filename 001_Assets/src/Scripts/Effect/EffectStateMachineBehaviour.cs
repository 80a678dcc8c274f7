/*
 * Relays Animator state enter and exit callbacks into two delegate fields, so other code can react
 * to state changes without subclassing. An unassigned delegate makes its callback do nothing.
 */
using UnityEngine;

public class EffectStateMachineBehaviour : StateMachineBehaviour
{
    public delegate void OnStateMachineStateChange(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);

    public OnStateMachineStateChange mOnStateEnter;
    public OnStateMachineStateChange mOnStateLeave;
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(mOnStateEnter != null) mOnStateEnter(animator,stateInfo,layerIndex);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(mOnStateLeave != null) mOnStateLeave(animator,stateInfo,layerIndex);
    }
}
