/*
 * Pooled command that plays a creature's revive behaviour. OnAwake takes the creature's main
 * action manager. OnStart sets up the behaviour by id and enables it, or marks the command failed
 * if setup fails. OnUpdate follows the behaviour's progress.
 */
using ActionSystem;
using GameLogic;
using GameState.Command;

public class ReliveCommand : Command
{
    protected int mBehaviorID;

    public ReliveCommand() { mType = eCommandType.eReliveCommand; }

    public static ReliveCommand Create() { return CommandPool.Spawn<ReliveCommand>(eCommandType.eReliveCommand); }

    public void Init(Creature cc, int behaviorID, int priority)
    {
        mCreature = cc;
        mBehaviorID = behaviorID;
        mPriority = priority;
    }

    public override void OnAwake()
    {
        mActionManager = mCreature.MainActionManager;
    }

    public override void OnStart()
    {
        StartBehavior();
    }

    public override void StartBehavior()
    {
        ActionSystemConfig config = UnityCommon.Singleton<ActionSystemConfig>.Instance();
        if (config.SetupCommon(mActionManager, mBehaviorID))
        {
            mActionManager.EnableAction();
        }
        else
        {
            // On failure the action is never enabled.
            mCommandState = eCommandState.eFail;
        }
    }

    public override eCommandState OnUpdate()
    {
        return OnBehaviorUpdate();
    }
}
