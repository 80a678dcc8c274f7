/*
 * Behavior tree action that fades the scene's ambient light from one color to another over a set
 * duration. OnStart applies the start color and decides whether the fade is already finished.
 * OnUpdate advances the timer and blends the two colors each tick. OnBehaviorComplete snaps to the
 * end color when the whole tree finishes.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameLogic;
using DG;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("场景交互")]
    [TaskDescription("设置场景环境光效果")]
    [TaskIcon("Assets/Icons/SetFogParameter.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SetAmbient : Action
    {
        [Tooltip("持续时间")]
        public float duration;
        [Tooltip("起始环境光颜色")]
        public Color startAmbColor;
        [Tooltip("结束环境光颜色")]
        public Color endAmbColor;
        [Tooltip("结束后关闭场景雾")]
        public bool endWithCloseFog;
        protected Color curColor = Color.white;
        protected float passTime;
        protected TaskStatus executionStatus = TaskStatus.Inactive;

        public override void OnStart()
        {
            passTime = 0;
            curColor = startAmbColor;
 
            UpdateAmbSetting();

            // A duration of 0 or less marks the task as finished immediately.
            if (passTime >= duration)
            {
                executionStatus = TaskStatus.Success;
            }
            else
            {
                executionStatus = TaskStatus.Running;
            }
        }

        public override TaskStatus OnUpdate()
        {
 
            passTime += Time.deltaTime;
            // This is checked before the division below, so a zero duration never divides by zero.
            // The tick that crosses the end returns without applying a color; the end color
            // arrives in OnBehaviorComplete.
            if (passTime >= duration)
            {
                executionStatus = TaskStatus.Success;
                return executionStatus;
            }
            // A linear ease gives progress = 1 - passTime/duration. With duration 2 and passTime
            // 0.5, progress is 0.75 and the color is 75% start and 25% end.
            float progress = DOVirtual.EasedValue(1, 0, passTime / duration, Ease.Linear);
            curColor = startAmbColor * progress + endAmbColor * (1 - progress);
            UpdateAmbSetting();
            return executionStatus;
        }
        public override void OnBehaviorComplete()
        {
            curColor = endAmbColor;

            UpdateAmbSetting();
            UnityEngine.Debug.Log(RenderSettings.fog);
            base.OnBehaviorComplete();
        }

        protected void UpdateAmbSetting()
        {
            RenderSettings.ambientLight = curColor;
        }
    }

}
