/*
 * Action that only carries category, description and icon attributes. It overrides no task
 * methods, so it runs with the base Action behavior.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("切换到普通动作控制器")]
    [TaskIcon("{SkinColor}SwitchToNormalAnimator.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class SwitchToNormalAnimator : Action
    {
        public SwitchToNormalAnimator()
        {

        }
    }
}
