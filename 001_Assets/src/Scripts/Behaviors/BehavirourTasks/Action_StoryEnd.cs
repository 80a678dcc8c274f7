/*
 * Passes duration and isShowNormalGUI to StorySystem.EndBlackSide on start. It then succeeds on
 * the first update without waiting for the transition.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/StoryEnd.png")]
	[TaskCategory("效果")]
    [TaskDescription("剧情动画结束")]
    public class StoryEnd : Action
    {
        [Tooltip("黑边出现时间")]
        public float duration = 0.5f;
        [Tooltip("是否显示UI")]
        public bool isShowNormalGUI = true;

        public override void OnStart()
        {
            Framework.StorySystem.Instance.EndBlackSide(duration, isShowNormalGUI);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
