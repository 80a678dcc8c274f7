/*
 * Base class for animator state behaviours, and the set of static setters that ActorAnimControl
 * uses to write Animator parameters. Each setter except SetLeave skips an Animator that is not
 * initialized. Every setter writes a parameter only if the controller declares it, so controllers
 * without some parameters are accepted. Subclasses get the end-of-animation callback from
 * GetMonoOnEndOfAnimation, which looks up IAnimationStateEvents on the animator's object once per
 * behaviour instance.
 */
using UnityEngine;

public class ActorStateMachineControllerBase : StateMachineBehaviour
{
    protected const string stateIDKey = "nStateID";
    protected const string breakIDKey = "tBreak";
    protected const string leaveStateIDKey = "bLeave";
    protected const string poseStateIDKey = "nPoseID";
    protected const string nextIDKey = "tNext";
    protected const string idleIDKey = "nIdleID";

    static public int stateIDHash = 0;
    static public int triggerBreakHash = 0;
    static public int boolLeaveHash = 0;
    static public int poseStateHash = 0;
    static public int nextHash = 0;

    /// <summary>
    /// Hashes of the state names "idle" and "start", not of parameters.
    /// </summary>
    static public int actorDefaultStateHash = 0;
    static public int effectDefaultStateHash = 0;

    protected static bool initHash = false;
    public static int idleHash = 0;
    /// <summary>
    /// Runs its body once. Until it runs, every hash is 0 and the parameter checks in the setters
    /// find no match.
    /// </summary>
    static public void InitActionKeyHash()
    {
        if (initHash)
            return;

        initHash = true;
        stateIDHash = Animator.StringToHash(stateIDKey);
        triggerBreakHash = Animator.StringToHash(breakIDKey);
        boolLeaveHash = Animator.StringToHash(leaveStateIDKey);
        poseStateHash = Animator.StringToHash(poseStateIDKey);
        nextHash = Animator.StringToHash(nextIDKey);

        actorDefaultStateHash = Animator.StringToHash("idle");
        effectDefaultStateHash = Animator.StringToHash("start");
        idleHash = Animator.StringToHash(idleIDKey);
    }

    [Tooltip("标识动画播放完毕后返回给逻辑端的ID, \r\n -1返回当前的 nStateID。\r\n用于逻辑判断")]
    public int EndOfAnimationStateID = 0;

    public delegate void MonoOnEndOfAnimation(int stateID);
    //动画结束的回调函数。In Entity Mode
    protected MonoOnEndOfAnimation m_monoOnEndOfAnimation;
    /// <summary>
    /// The lookup happens only once even if it finds nothing, so a component added later is never
    /// seen by this behaviour.
    /// </summary>
    protected bool m_hasEventSet = false;

    public virtual void OnAwake() { }

    protected MonoOnEndOfAnimation GetMonoOnEndOfAnimation(Animator animator)
    {
        if(!m_hasEventSet)
        {
            m_hasEventSet = true;
            IAnimationStateEvents events = animator.gameObject.GetComponent<IAnimationStateEvents>();
            if(events != null)
            {
                m_monoOnEndOfAnimation = events.monoOnEndOfAnimation;
            }
        }
        return m_monoOnEndOfAnimation;
    }

    static public void SetInteger(Animator animator, int value)
    {
        if (!animator.isInitialized)
            return;
        if (AnimatorHasParameter(animator, stateIDHash))
        {
            animator.SetInteger(stateIDHash, value);
        }
    }

    static public void SetTrigger(Animator animator)
    {
        if (!animator.isInitialized)
            return;
        if (AnimatorHasParameter(animator, triggerBreakHash))
        {
            animator.SetTrigger(triggerBreakHash);
        }
    }

    /// <summary>
    /// Fires the trigger before setting the integer, the reverse of SetState; each write still
    /// needs its parameter to be present.
    /// </summary>
    static public void SetStateWithTrigger(Animator animator, int value)
    {
        if (!animator.isInitialized)
            return;
        if (AnimatorHasParameter(animator, triggerBreakHash))
            animator.SetTrigger(triggerBreakHash);
        if (AnimatorHasParameter(animator, stateIDHash))
            animator.SetInteger(stateIDHash, value);
    }

    static public void SetPose(Animator animator, int poseID)
    {
        if (!animator.isInitialized)
            return;
        if (AnimatorHasParameter(animator, poseStateHash))
        {
            animator.SetInteger(poseStateHash, poseID);
        }
    }

    //Idle占位【临时占位】
    static public void SetIdleID(Animator animator, float value)
    {
        if (!animator.isInitialized)
            return;
        if (AnimatorHasParameter(animator, idleHash))
        {
            animator.SetFloat(idleHash, value);
        }
    }

    /// <summary>
    /// Writes nStateID, then tBreak, then bLeave, each only if the controller has it.
    /// </summary>
    static public void SetState(Animator animator, int stateID, bool leaving)
    {
        if (!animator.isInitialized)
            return;

        if (AnimatorHasParameter(animator, stateIDHash))
        {
            animator.SetInteger(stateIDHash, stateID);
        }
        if (AnimatorHasParameter(animator, triggerBreakHash))
        {
            animator.SetTrigger(triggerBreakHash);
        }

        if (AnimatorHasParameter(animator, boolLeaveHash))
        {
            animator.SetBool(boolLeaveHash, leaving);
        }
    }

    static public void SetLeave(Animator animator, bool leaving)
    {
        if (AnimatorHasParameter(animator, boolLeaveHash))
        {
            animator.SetBool(boolLeaveHash, leaving);
        }
    }

    /// <summary>
    /// Scans animator.parameters linearly on every call; a null animator or an absent parameter
    /// gives false.
    /// </summary>
    public static bool AnimatorHasParameter(Animator animator, int paramId)
    {
        if (animator == null)
            return false;

        AnimatorControllerParameter[] parameters = animator.parameters;
        if (parameters != null)
        {
            for (int index = 0; index < parameters.Length; index++)
            {
                if (parameters[index].nameHash == paramId)
                    return true;
            }
        }
        return false; 
    }

    /// <summary>
    /// Hashes the name with Animator.StringToHash and checks that hash.
    /// </summary>
    public static bool AnimatorHasParameter(Animator animator, string paramName)
    {
        return AnimatorHasParameter(animator, Animator.StringToHash(paramName));
    }
}
