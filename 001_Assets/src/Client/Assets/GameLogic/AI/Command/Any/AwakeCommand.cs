/*
 * Switches an avatar between its normal and awakened appearance, and chains an entry skill when
 * the player enters the awakened state. OnAwake applies the new model parts at once and marks the
 * creature as changing. OnUpdate waits for the body to load, then either succeeds or creates and
 * drives a cast-skill sub-command until it finishes. OnComplete always lifts the changing
 * condition, and Reset clears every stored ID, reference and the sub-command for pooled reuse.
 */
using GameLogic;
using static GameState.SkillControl;
using GameState.Command;
using GameState;

public class AwakeCommand : Command
{
    public AwakeCommand() { mType = eCommandType.eAwakeCommand; }

    public static AwakeCommand Create() { return CommandPool.Spawn<AwakeCommand>(eCommandType.eAwakeCommand); }

    /// <summary>
    /// Priority is fixed to eAdd whatever the caller wants. The creature must be an Avatar, because
    /// OnAwake and OnUpdate use that cast without a null check; the PlayerAvatar cast may be null.
    /// </summary>
    public virtual void Init(Creature cc, bool isChangeState, int modelId, int wingId, int weaponId, int haloId, int runeId)
    {
        mPriority = (int)eCommandPriority.eAdd;
        mCreature = cc;
        mAvatar = cc as Avatar;
        mPlayer = cc as PlayerAvatar;
        mAwakeState = isChangeState;

        mModelId = modelId;
        mWeaponId = weaponId;
        mWingId = wingId;
        mHaloId = haloId;
        mRuneId = runeId;
    }

    public override void Reset()
    {
        base.Reset();
        mModelId = 0;
        mWeaponId = 0;
        mWingId = 0;
        mHaloId = 0;
        mRuneId = 0;
        mAwakeState = false;
        mAvatar = null;
        mPlayer = null;
        mSubCmd = null;
    }

    public override void OnAwake()
    {
        bool isChangeHp = false;    // 用不到hp
        // The two state flags are opposites derived from the requested state, e.g. entering
        // awakening (true) passes awake false and normal true to ChangeAvatar.
        bool bIsAwakeState = !mAwakeState;
        bool bIsNormalState = mAwakeState;

        mAvatar.ChangeAvatar(mModelId, mWingId, mWeaponId, mHaloId, mRuneId, isChangeHp, bIsAwakeState, bIsNormalState); //换装

        mAvatar.SetAbnormalCondition(eAbnormalConditions.eChanging, true, true);  //变身不可攻击
    }

    public override eCommandState OnUpdate() //等待主角装备加载完成后结束
    {
        if (mAvatar.IsBodyLoaded() == false)
            return eCommandState.eRunning;

        if (mPlayer != null && mAwakeState) //觉醒普攻只针对主角
        {
            if (mSubCmd == null)
            {
                // The tick that creates the sub-command returns running, and driving it starts on
                // the next tick.
                if (!DoAwakeEnterSkill())
                    return eCommandState.eFail;
            }
            else
            {
                // The sub-command is updated directly here, so this command owns its whole
                // lifecycle, through to despawning.
                eCommandState subCmdState = mSubCmd.Update();
                if (subCmdState == eCommandState.eFail || subCmdState == eCommandState.eSuccess)
                {
                    CastSkillCommand cmd = mSubCmd;
                    // Cleared before teardown so this command holds no reference to the despawned
                    // sub-command; the sub-command's final state becomes this command's result.
                    mSubCmd = null;
                    cmd.OnEnd();
                    cmd.OnComplete();
                    cmd.Despawn();
                }
                return subCmdState;
            }
            return eCommandState.eRunning;
        }

        return eCommandState.eSuccess;
    }

    public override void OnComplete()
    {
        mCreature.SetAbnormalCondition(eAbnormalConditions.eChanging, false, true);  //结束设置生物AbnormalConditions为正常状态
        base.OnComplete();
    }

    private bool DoAwakeEnterSkill()
    {
        // Every check must pass: a positive ID, a usable-skill entry and IsSkillUsable. Any miss
        // returns false, and the caller then fails.
        int enterSkillId = mPlayer.GetAwakeEnterSkillId();
        if (enterSkillId > 0)
        {
            SkillUsage skillUsage = mPlayer.FindUsableSkill(enterSkillId);
            if (skillUsage != null)
            {
                ConfigData.skillconfig skillConfig = UnityCommon.Singleton<SkillModel>.Instance().GetSkill(enterSkillId, true);
                if (mPlayer.IsSkillUsable(skillUsage, false))
                {
                    if (skillConfig.moveCast == 0)
                    {
                        //不可移动施放的技能，需要先停止移动，防止被延迟置空
                        mPlayer.StopCommand((int)eCommandPriority.eMove, null);
                    }
                    // A null result from creation also falls through to false.
                    mSubCmd = CastSkillCommand.CreatePlayerSkillCommad(enterSkillId, true);
                    if (mSubCmd != null)
                    {
                        //技能命令的优先级设置得比当前移动要高，这样将会中断当前移动命令
                        mSubCmd.Init(mPlayer, enterSkillId, 1, 0, -1, -1);
                        // Only OnAwake is called here; later ticks call the sub-command's Update.
                        mSubCmd.OnAwake();
                        return true;
                    }
                }
            }
        }

        return false;
    }

    protected int mModelId;
    protected int mWeaponId;
    protected int mWingId;
    protected int mHaloId;
    protected int mRuneId;
    protected bool mAwakeState;

    protected Avatar mAvatar;
    protected PlayerAvatar mPlayer;
    protected CastSkillCommand mSubCmd;
}
