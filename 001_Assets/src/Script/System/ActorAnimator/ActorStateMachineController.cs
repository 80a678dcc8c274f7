/*
 * A state machine behaviour that, when its state machine exits, reports the Animator's nStateID
 * integer through mMonoOnStateMachineExit. It also offers static setters for nStateID, tBreak and
 * bLeave. Name hashes are computed once by InitActionKeyHash, and the setters use them as they
 * are, so it must have run before any setter is called.
 */
using UnityEngine;

public class ActorStateMachineController : StateMachineBehaviour
{
    public delegate void MonoOnStateMachineExit(int stateID);
    public MonoOnStateMachineExit mMonoOnStateMachineExit;

    const string stateIDKey = "nStateID";
    const string breakIDKey = "tBreak";
    const string leaveStateIDKey = "bLeave";

    /// <summary>
    /// Separate from the hashes of the same name in ActorStateMachineControllerBase; each class
    /// fills its own.
    /// </summary>
    static public int stateIDHash = 0;
    static public int triggerBreakHash = 0;
    static public int boolLeaveHash = 0;
    static private bool initHash = false;

    static public void InitActionKeyHash()
    {
        if (initHash)
            return;

        initHash = true;
        stateIDHash = Animator.StringToHash(stateIDKey);
        triggerBreakHash = Animator.StringToHash(breakIDKey);
        boolLeaveHash = Animator.StringToHash(leaveStateIDKey);
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        // Called here so the read below uses a real hash even if no setter ran first.
        InitActionKeyHash();
        int state = animator.GetInteger(stateIDHash);
        if (mMonoOnStateMachineExit != null)
        {
            mMonoOnStateMachineExit(state);
        }
    }

    static public void SetInteger(Animator animator, int value)
    {
        animator.SetInteger(stateIDHash, value);
    }

    /// <summary>
    /// Fires tBreak first and then sets nStateID, while SetState sets the integer first and also
    /// sets bLeave.
    /// </summary>
    static public void SetTrigger(Animator animator, int value)
    {
        animator.SetTrigger(triggerBreakHash);
        animator.SetInteger(stateIDHash, value);
    }

    static public void SetState(Animator animator, int stateID, bool leaving)
    {
        animator.SetInteger(stateIDHash, stateID);
        animator.SetTrigger(triggerBreakHash);
        animator.SetBool(boolLeaveHash, leaving);
    }
}
