/*
 * Action whose OnStart is empty and which overrides no other task method, so starting it changes
 * nothing on the entity.
 */
using UnityEngine;
using System;
using GameSkills.Data;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("Start a new behavior tree and return success after it has been started.")]
    [TaskIcon("{SkinColor}SwitchToBornAnimator.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class SwitchToBornAnimator : Action
    {
        public SwitchToBornAnimator()
        {

        }

        public override void OnStart()
        {
        }
    }
}
