/*
 * Sets whether player input is enabled through GameInterface when the task starts, then succeeds
 * at once. If the behavior completes and this task never started, the same setting is applied at
 * that point, so it is not skipped.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using Framework;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("逻辑")]
    [TaskDescription("屏蔽或者允许玩家操作")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/SendGameMessage.png")]
    public class EnablePlayerInput : Action
    {
        public bool enableInput = true;

        private bool hasExe;

        public override void OnStart()
        {
            hasExe = true;
            GameInterface.EnablePlayerInput(enableInput);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public override void OnBehaviorComplete()
        {
            // hasExe is never cleared, so after the first run, completion never applies the
            // setting again.
            if (!hasExe)
            {
                GameInterface.EnablePlayerInput(enableInput);
            }
        }
    }
}
