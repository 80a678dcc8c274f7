/*
 * Succeeds when a skill has been recorded as used on the owning creature, and fails otherwise. The
 * check happens once in OnStart, and OnUpdate only reports the result.
 */
using ConfigData;
using UnityEngine;
using Helpers;
using FixMath.NET;
using static ActionSystem.ActionStandard;
using LevelSystem;
using HellTap.MessagePackLib;
using ActionSystem.Actions;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("技能事件")]
    [TaskDescription("根据角色身上的技能作用和距离值计算击飞距离")]
    public class GetSkillOnMeDirPos : Action
    {
        public SharedVector3 TargetPosition;
        public float Length;
        bool IsOK = true;
        public override void OnStart()
        {
            GameLogic.Creature c = gameObject.GetComponent<GameLogic.Creature>();
            // Reset on every start so that a result from an earlier run does not carry over.
            IsOK = true;
            if (c.LastSkillUseOnMe == null)
            {
                IsOK = false;
            }
        }
        public override TaskStatus OnUpdate()
        {
            if (IsOK)
                return TaskStatus.Success;
            else
                return TaskStatus.Failure;
        }
    }
}
