/*
 * Animates the skybox material's "_AMultiplier" float from startColor to endColor over duration
 * seconds, advancing by Time.deltaTime. OnStart applies the start value, OnUpdate blends linearly
 * until the time is used up, and OnBehaviorComplete snaps to the end value.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/SetFogParameter.png")]
    [TaskCategory("场景交互")]
    [TaskDescription("设置场景环境光效果")]
    public class SetSkyBoxColor : Action
    {
        [Tooltip("持续时间")]
        public float duration;

        [Tooltip("起始环境光颜色")]
        public float startColor;

        [Tooltip("结束环境光颜色")]
        public float endColor;

        protected float passTime;

        protected float curColor;

        protected TaskStatus executionStatus;

        public override void OnStart()
        {
            passTime = 0;
            curColor = startColor;
            UpdateAmbSetting();
            // A duration of zero or less marks the task successful right at start.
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
            if (passTime >= duration)
            {
                executionStatus = TaskStatus.Success;
                // No final write happens on this tick; the exact end value is applied only by
                // OnBehaviorComplete.
                return executionStatus;
            }
            // t falls from 1 to 0; for example, duration 2 and passTime 0.5 give t 0.75, so the
            // value is 0.75 start plus 0.25 end.
            float t = DOVirtual.EasedValue(1f, 0f, passTime / duration, Ease.Linear);
            curColor = startColor * t + endColor * (1 - t);
            UpdateAmbSetting();
            return executionStatus;
        }
        public override void OnBehaviorComplete()
        {
            curColor = endColor;
            UpdateAmbSetting();
            base.OnBehaviorComplete();
        }
        protected void UpdateAmbSetting()
        {
            // This edits the material returned by RenderSettings.skybox, so the change shows
            // wherever that material is used.
            RenderSettings.skybox.SetFloat("_AMultiplier", curColor);
        }
    }
}
