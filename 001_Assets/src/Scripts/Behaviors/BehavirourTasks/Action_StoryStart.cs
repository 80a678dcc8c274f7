/*
 * Calls StorySystem.StartBlackSide on start with duration, isJump and isShowBlack in that order.
 * It then succeeds on the first update, leaving the presentation to run on its own.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/StroyStart.png")]
	[TaskCategory("效果")]
    [TaskDescription("剧情动画开启")]
    public class StoryStart : Action
    {
        protected bool isLoad;

        [Tooltip("是否是跳跃")]
        public bool isJump;

        [Tooltip("是否显示黑边")]
        public bool isShowBlack = false;

        [Tooltip("黑边出现时间")]
        public float duration = 0.5f;

        public override void OnStart()
        {
            Framework.StorySystem.Instance.StartBlackSide(duration, isJump, isShowBlack);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            
        }
    }
}
