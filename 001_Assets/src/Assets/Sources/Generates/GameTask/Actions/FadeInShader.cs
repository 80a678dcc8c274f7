/*
 * When the task wakes, it starts the creature's fade-in effect for the longer of Duration and
 * FadeInTime.
 */
using UnityEngine;
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("效果")]
    [TaskDescription("淡入效果")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"), TaskIcon("Assets/Icons/FadeIn.png")]
    public class FadeInShader : Action
    {
       
        [BehaviorDesigner.Runtime.Tasks.Tooltip("行为树总时间")]
        public SharedFloat Duration = 1f;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("淡入时长")]
        public SharedFloat FadeInTime =1f;
        
        public override void OnAwake()
        {
            var c = gameObject.GetComponent<GameLogic.Creature>();
            // Uses the larger of the two values: Duration 1 and FadeInTime 2.5 give a 2.5 fade.
            // Because this runs in OnAwake, it happens once per task instance, not on each start.
            c.stateEffect.EnableFadeIn(Duration.Value > FadeInTime.Value ? Duration.Value : FadeInTime.Value);
        }
    }
}
