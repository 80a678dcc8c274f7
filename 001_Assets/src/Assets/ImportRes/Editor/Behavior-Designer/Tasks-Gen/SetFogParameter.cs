/*
 * Behavior tree action that turns on linear scene fog and animates its color and its near and far
 * distances from start to end values over a duration, using a chosen easing curve. OnStart enables
 * fog and applies the start values. OnUpdate advances time and blends all three values each tick.
 * OnBehaviorComplete writes the end values and can switch fog off.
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
    [TaskDescription("设置场景雾效果")]
    [TaskIcon("Assets/Icons/SetFogParameter.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SetFogParameter : Action
    {
        [Tooltip("持续时间")]
        public float duration;
        [Tooltip("起始雾颜色")]
        public Color startFogColor;
        [Tooltip("起始近端距离")]
        public float startNearDistance;
        [Tooltip("起始远端距离")]
        public float startFarDistance;
        [Tooltip("结束雾颜色")]
        public Color endFogColor;
        [Tooltip("结束近端距离")]
        public float endNearDistance;
        [Tooltip("结束远端距离")]
        public float endFarDistance;
        [Tooltip("结束后关闭场景雾")]
        public bool endWithCloseFog;
        
        [Tooltip("缓动方式")]
        public Ease ease = Ease.Linear;

        protected Color curColor = Color.white;
        protected float passTime;
        protected float curNear;
        protected float curFar;
        protected TaskStatus executionStatus = TaskStatus.Inactive;

        public override void OnStart()
        {
            passTime = 0;
            RenderSettings.fog = true;
            // Linear fog mode is the mode that uses fogStartDistance and fogEndDistance, which
            // UpdateFogSetting writes.
            RenderSettings.fogMode = FogMode.Linear;
            curColor = startFogColor;
            curNear = startNearDistance;
            curFar = startFarDistance;
            UpdateFogSetting();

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
            // Fog is forced back on every tick, so anything that disables it during the fade is
            // overridden.
            if (!RenderSettings.fog) { RenderSettings.fog = true; }
            passTime += Time.deltaTime;
            // This is tested before dividing, so a zero duration finishes without a division. The
            // end values are written only at behavior completion.
            if (passTime >= duration)
            {
                executionStatus = TaskStatus.Success;
                return executionStatus;
            }
            // progress is 1 minus the eased fraction. With Linear, duration 4 and passTime 1, it
            // is 0.75, so a near distance going from 10 to 30 is 15. Other eases change only how
            // fast progress falls.
            float progress = DOVirtual.EasedValue(1, 0, passTime / duration, ease);
            curColor = startFogColor * progress + endFogColor * (1-progress);
            curNear = startNearDistance * progress + endNearDistance * (1 - progress);
            curFar = startFarDistance * progress + endFarDistance * (1 - progress);
            UpdateFogSetting();
            return executionStatus;
        }
        public override void OnBehaviorComplete()
        {
            curColor = endFogColor;
            curNear = endNearDistance;
            curFar = endFarDistance;
            UpdateFogSetting();
            if (endWithCloseFog)
            {
                RenderSettings.fog = false;
            }
            base.OnBehaviorComplete();
        }

        protected void UpdateFogSetting()
        { 
            RenderSettings.fogColor = curColor;
            RenderSettings.fogStartDistance = curNear;
            RenderSettings.fogEndDistance = curFar;
        }
    }

}
