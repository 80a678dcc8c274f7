/*
 * When the task starts, shows a floating number over the owning creature through
 * HUDHelpers.SimpleFloatTextEntity, styled by Type.
 */
using System;
using Helpers;
using UnityEngine;
using ActorSystem;
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("文字显示")]
    [TaskDescription("飘伤害")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"),TaskIcon("Assets/Icons/FlowDamage.png")]
    public class FlowDamage : Action
    {
        /// <summary>
        /// These values are passed to the HUD helper as ints, so the number 8 for ePenetrantion
        /// must match what that helper expects.
        /// </summary>
        public enum FlowDamageType
        {
            eNormal = 0,
            eCritical = 1,
            eHeal = 2,
            ePenetrantion = 8
        }
        protected GameLogic.Creature mSO;
        public FlowDamageType Type;
        public int Number;
        public override void OnAwake()
        {
            mSO = gameObject.GetComponent<GameLogic.Creature>();
        }
       
        public override void OnStart()
        {
            string str = string.Empty;
            // A positive number prints as it is. Zero or less gets a "-" in front of the formatted
            // number, so 0 shows as "-0".
            if(Number>0)
            {
                str = $"{Number}";
            }
            else
            {
                str = $"-{Number}";
            }
            // The text is placed with a Vector3.zero offset.
            HUDHelpers.SimpleFloatTextEntity((int)this.Type, mSO, str, Vector3.zero);
        }
    }
}
