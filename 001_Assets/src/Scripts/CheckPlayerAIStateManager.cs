/*
 * Makes every clone actor copy the local player's skill casts. Awake fills skillList with one row
 * of skill IDs per vocation. Update watches the player avatar's current main command and issues
 * each new PlayerSkillCommand only once. UseSkill then turns that skill into the same column of
 * each clone's own vocation row and runs a cast command on each clone through ExcudeCommand.
 */
using GameLogic;
using GameState.Command;
using Framework.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityCommon;
using GameState;

public class CheckPlayerAIStateManager : MonoBehaviour
{
    private void Awake()
    {
        InitSkillMap();
    }

    private void Update()
    {
        UpdateCheckSkill();
    }

    /// <summary>
    /// Makes each clone handle that EntityManager can resolve start a normal attack; handles it
    /// cannot find are skipped.
    /// </summary>
    public void AllClonePlayerUseSkill()
    {
        List<long> handlesList = ActorCloneManager.Instance.HandleList;
        Creature tmpCreature;
        for (int i = 0; i < handlesList.Count; i++)
        {
            if (EntityManager.Instance.FindEntity(handlesList[i], out tmpCreature))
            {
                PlayerAvatar playerAvatar = tmpCreature as PlayerAvatar;
                playerAvatar.StartNormalAttack();
            }
        }
    }

    /// <summary>
    /// Set while a skill command has already been mirrored, so the same command is not issued again
    /// on later frames while it stays current.
    /// </summary>
    bool isExcudeCommane;
    Command lastSkillCommand;
    /// <summary>
    /// Fires only on the first frame a PlayerSkillCommand becomes current, or when it is swapped
    /// for a different one; the flag is cleared when there is no command or a non-skill command.
    /// </summary>
    private void UpdateCheckSkill()
    {
        if (GameState.PlayerAvatarControl.PlayerAvatar == null)
        {
            return;
        }
        Command command = GameState.PlayerAvatarControl.PlayerAvatar.CurrentMainCommand;
        if (command != null)
        {
            PlayerSkillCommand psc = command as PlayerSkillCommand;
            if (psc != null && (!isExcudeCommane || psc != lastSkillCommand))
            {
                isExcudeCommane = true;
                lastSkillCommand = psc;
                UseSkill(psc.SkillID, psc.SkillLevel);
            }
            else if (psc == null)
            {
                isExcudeCommane = false;
            }
        }
        else
        {
            isExcudeCommane = false;
        }
    }

    /// <summary>
    /// Outer index is the vocation, inner index is the skill slot; the rows must line up by column,
    /// because UseSkill matches skills by slot.
    /// </summary>
    public List<List<int>> skillList = new List<List<int>>();

    /// <summary>
    /// The column comes from the first row that holds skillID; if no row holds it, index stays -1
    /// and every clone casts skillID unchanged. For example, 12 is found at slot 2 of row 1, so a
    /// clone of vocation 2 casts 22, one of vocation 0 casts 3, and one of vocation 5 keeps 12.
    /// </summary>
    private void UseSkill(int skillID, int skillLevel)
    {
        int index = -1;
        for (int i = 0; i < skillList.Count; i++)
        {
            index = skillList[i].IndexOf(skillID);
            if (index >= 0)
                break;
        }

        List<long> handlesList = ActorCloneManager.Instance.HandleList;

        Dictionary<long, int> HandleToVocation = ActorCloneManager.Instance.HandleToVocation;
        Creature tmpCreature;
        for (int i = 0; i < handlesList.Count; i++)
        {
            if (EntityManager.Instance.FindEntity(handlesList[i], out tmpCreature))
            {
                int switchID = skillID;
                // The dictionary indexer needs an entry for every handle in HandleList.
                int vocationIndex = HandleToVocation[handlesList[i]];
                if (vocationIndex < skillList.Count && index >= 0)
                {
                    switchID = skillList[vocationIndex][index];
                }
                ExcudeCommand(tmpCreature, switchID, skillLevel);
            }
        }
    }

    private void ExcudeCommand(Creature entity, int skillID, int skillLevel)
    {
        ConfigData.skillconfig cfgSkill = UnityCommon.Singleton<SkillModel>.Instance().GetSkill(skillID);
        // Skills with moveCast 0 cannot be cast while moving, so any MoveTowards command is
        // stopped first.
        if (cfgSkill.moveCast == 0)
        {
            entity.StopCommand((int)ECommandType.MoveTowards);
        }

        CastSkillCommand command = CastSkillCommand.CreatePlayerSkillCommad(skillID);
        if (command == null)
        {
            return;
        }

        command.Init(entity, skillID, skillLevel, 0, 0f, 0f, 0);
        entity.RunCommand(command);
    }

    #region 初始化技能表

    /// <summary>
    /// Builds three vocation rows of eight slot-aligned IDs; Awake runs it before any Update reads
    /// skillList.
    /// </summary>
    private void InitSkillMap()
    {
        List<int> skillIDList = new List<int>();
        skillIDList.AddRange(new int[] { 1, 2, 3, 4, 5, 6, 7, 8 });
        skillList.Add(skillIDList);

        skillIDList = new List<int>();
        skillIDList.AddRange(new int[] { 10, 11, 12, 13, 14, 15, 16, 17 });
        skillList.Add(skillIDList);

        skillIDList = new List<int>();
        skillIDList.AddRange(new int[] { 20, 21, 22, 23, 24, 25, 26, 27 });
        skillList.Add(skillIDList);
    }

    #endregion
}
