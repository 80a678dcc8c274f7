/*
 * Behavior tree action that fades a grey tint on one sky object's material from a start brightness
 * to an end brightness over a duration. OnStart finds the object by a fixed hierarchy path and
 * caches its MeshRenderer. OnUpdate blends the value linearly each tick. OnBehaviorComplete
 * applies the end value.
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
    [TaskDescription("设置shader效果")]
    [TaskIcon("Assets/Icons/SetFogParameter.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SetShaderColor : Action
    {
        [Tooltip("持续时间")]
        public float duration;
        [Tooltip("起始环境光颜色")]
        public float startColor;
        [Tooltip("结束环境光颜色")]
        public float endColor;
        protected MeshRenderer render = null;
        protected float curColor;
        protected float passTime;
        protected TaskStatus executionStatus = TaskStatus.Inactive;

        public override void OnStart()
        {
            passTime = 0;
            curColor = startColor;
            GameObject sky = GameObject.Find("ThisMapOnly/LOD2/HideWhenChangeMovie/N_XSC_Sky");
            // If the object or its renderer is missing, render stays null and every update does
            // nothing, while the timer still runs.
            render = sky != null ? sky.GetComponent<MeshRenderer>() : null;
            UpdateAmbSetting();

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
                return executionStatus;
            }
            float progress = DOVirtual.EasedValue(1, 0, passTime / duration, Ease.Linear);
            curColor = startColor * progress + endColor * (1 - progress);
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
            if (render != null)
            {
                // One float drives all three color channels, with alpha 1. Start 0.2 and end 1.0
                // at the halfway point give 0.6, written as (0.6, 0.6, 0.6, 1) to _Tint.
                render.material.SetColor("_Tint", new Color(curColor, curColor, curColor, 1.0f));
            }
        }
    }

}
